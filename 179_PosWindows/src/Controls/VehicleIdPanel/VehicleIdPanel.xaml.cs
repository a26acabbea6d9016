/*
 * Dialog window bound to a view model resolved from the application's service provider. Show takes
 * the active window as owner, copies its size and state, blocks in ShowDialog and returns the
 * dialog result, with no result counting as false. The Loaded handlers hook the view model's Close
 * event to close the window. On closing, the window copies the view model's Text and sets the
 * result from its Cancel flag.
 */
using System.Windows;
using System.Windows.Markup;
using Syrator.Windows;
using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.Interfaces.VehicleIdPanel;

namespace Pos.Windows.Controls.VehicleIdPanel
{
    public partial class VehicleIdPanel : PosBaseWindow, IComponentConnector
    {
        public string Text { get; set; }

        public VehicleIdPanel()
        {
            // GetService returns null when no view model is registered; the is-checks in the
            // Loaded handlers then fail and no events are hooked.
            var vm = (IVehicleIdPanelViewModel)PosApp.ServiceProvider.GetService(typeof(IVehicleIdPanelViewModel));

            this.InitializeComponent();
            this.DataContext = vm;
            this.Loaded += this.QuickNamePanel_Loaded;
        }

        private void QuickNamePanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is IVehicleIdPanelViewModel vm)
            {
                vm.Close += () =>
                {
                    this.Close();
                };
            }
        }

        public bool Show()
        {
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }

            this.ShowDialog();
            return this.DialogResult ?? false;
        }

        private void VehicleIdPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            object dataContext = this.DataContext;

            if (dataContext is IVehicleIdPanelViewModel vm)
            {
                vm.Close += () =>
                {
                    this.Close();
                };
                this.Closing += (s, ev) =>
                {
                    this.Text = vm.Text;
                    // Cancel true yields a false result, so Show reports whether the user
                    // confirmed.
                    this.DialogResult = !vm.Cancel;
                };
            }
        }
    }
}
