/*
 * Code-behind for the dialog where a customer's loyalty balance is redeemed. It binds a
 * BurnViewModel, or a blank one when none is passed, and sizes itself to the active POS window.
 * Each button is forwarded to the view model. Both pay buttons call RevertBurn before burning, so
 * only one burn amount is applied at a time. A message box is shown when the balance is zero or a
 * burn is rejected.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Pos.Loyalty.FENVIVIA.Properties;
using Pos.Loyalty.FENVIVIA.Windows;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.FENVIVIA
{
    /// <summary>
    /// Interaction logic for BurnDialog.xaml
    /// </summary>
    public partial class BurnDialog
    {
        private readonly BurnViewModel _viewModel;

        public BurnDialog(BurnViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel ?? new BurnViewModel();

            DataContext = _viewModel;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Outside the designer the dialog takes the active PosBaseWindow as owner and
                // copies its size and window state, so it covers that window.
                Owner = (Window)Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();

                if (Owner != null)
                {
                    Width = Owner.ActualWidth;
                    Height = Owner.ActualHeight;
                    WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    WindowState = Owner.WindowState;
                }
            }

            // This runs in the constructor, so the zero-balance notice appears before the dialog
            // itself is shown; the dialog still opens afterwards.
            if (_viewModel.PointBalance == 0)
            {
                PosClientMessageBox.Show(Properties.Resources.NoRewards);
            }
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before the view model's OK command runs.
            DialogResult = true;

            _viewModel?.OnKeyboardDoneClick();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            _viewModel?.OnKeyboardCancelClick();
        }

        private void OnPayFullBalanceClick(object sender, RoutedEventArgs e)
        {
            _viewModel?.RevertBurn();

            // PointBalance is already in currency units, for example 1250 points gives 12.50, so
            // the whole redeemable value is burned.
            var isSuccess = _viewModel?.BurnPoints(_viewModel.PointBalance) ?? false;

            if (!isSuccess)
            {
                PosClientMessageBox.Show(Properties.Resources.InvalidAmount);
            }
        }

        private void OnPayPartialBalanceClick(object sender, RoutedEventArgs e)
        {
            _viewModel?.RevertBurn();

            var padModal = new NumericPadModal();

            // The pad starts at the whole balance with two decimals and at most eight digits. If
            // the pad is dismissed, the earlier revert still stands and no points are burned.
            padModal.NumericPad.Value = _viewModel?.PointBalance.ToString(CultureInfo.InvariantCulture) ?? "0"; ;
            padModal.NumericPad.DecimalPrecision = 2;
            padModal.NumericPad.MaxDigits = 8;

            if (!padModal.Show()) return;

            var amount = decimal.Parse(padModal.NumericPad.Value);

            var isSuccess = _viewModel?.BurnPoints(amount) ?? false;

            if (!isSuccess)
                PosClientMessageBox.Show(Properties.Resources.InvalidAmount);
        }

        private void OnViewSummaryClick(object sender, RoutedEventArgs e)
        {
            // The summary shows the unmodified balance response, not the points left after a burn.
            var dialog = new ViewSummaryWindow(_viewModel.AllPoints);

            dialog.ShowDialog();
        }

        private void OnPrintSummaryClick(object sender, RoutedEventArgs e)
        {
            _viewModel?.OnPrintClick();
        }
    }
}
