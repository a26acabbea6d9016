using System.Windows;
using System.Windows.Input;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen
{
    /// <summary>
    /// The kitchen screen: the primary and secondary views, their bump bars on a touch screen, the
    /// display status bar, the key-ingredient summary, the recall list, the order summary and the
    /// dialog of the main view model; the keys pressed go to its keyboard.
    /// </summary>
    public partial class MainView : Window
    {
        public MainView(IMainViewModel mainViewModel, IConnectivityViewModel connectivityViewModel)
        {
            ConnectivityViewModel = connectivityViewModel;
            InitializeComponent();
            DataContext = mainViewModel;
        }

        /// <summary>
        /// The connection status shown until the kitchen state has been read.
        /// </summary>
        public IConnectivityViewModel ConnectivityViewModel { get; }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The keys are set up with the views, once the kitchen state has been read.
            var mainViewModel = (IMainViewModel)DataContext;
            if (mainViewModel.PrimaryDisplayViewModel != null)
            {
                mainViewModel.KeyboardViewModel.KeyDownCommand.Execute(e);
            }
        }
    }
}
