/*
 * Shows a modal customer lookup dialog owned by the main POS window and returns its lookup text as
 * the account number, or null if cancelled or blank.
 */
using Pos.Windows;
using Pos.Loyalty.VELDALIX.Windows;

namespace Pos.Loyalty.Veldalix.Windows
{
    public class CustomerLookupWindowWrapper : ICustomerLookupWindowWrapper
    {
        private PosMainWindow OwnerWindow { get; set; }

        public CustomerLookupWindowWrapper(PosMainWindow ownerWindow)
        {
            OwnerWindow = ownerWindow;
        }

        public string GetAccountNumber()
        {
            var customeLookupWindow = new CustomerLookupWindow() { Owner = OwnerWindow };
            // ShowDialog blocks until the dialog closes, so the view model is read only
            // afterwards.
            customeLookupWindow.ShowDialog();

            // Cancellation and empty text both give null.
            return customeLookupWindow.ViewModel.WasCanceled ||
                   string.IsNullOrEmpty(customeLookupWindow.ViewModel.LookupText)
                ? null
                : customeLookupWindow.ViewModel.LookupText;
        }
    }
}
