/*
 * Read-only window that shows a balance reply through data binding and closes on OK.
 */
using System.ComponentModel;
using System.Windows;
using Pos.Loyalty.FENVIVIA.Response;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.FENVIVIA
{
    public partial class ViewSummaryWindow
    {
        private readonly FenviviaBalancePromotionDataResponse viewModel;
        public ViewSummaryWindow(FenviviaBalancePromotionDataResponse balance)
        {
            InitializeComponent();
            // A null balance is replaced with an empty response, so bindings never see a null
            // DataContext.
            viewModel = balance ?? new FenviviaBalancePromotionDataResponse();
            DataContext = viewModel;

            // In the designer, owner lookup and sizing are skipped; without an active owner the
            // window keeps its XAML size.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            Owner = (Window)Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner == null)
            {
                return;
            }

            Width = Owner.ActualWidth;
            Height = Owner.ActualHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowState = Owner.WindowState;
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
