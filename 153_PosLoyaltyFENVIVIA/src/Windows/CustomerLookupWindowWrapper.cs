/*
 * Opens the lookup window modally over a given main window and returns the entered account number.
 * This lets callers depend on an interface instead of the window.
 */
using Pos.Windows;
using Pos.Core;

namespace Pos.Loyalty.FENVIVIA.Windows
{
    /// <summary>
    /// Proxy Wrapper class to make the CustomerLookupWindow testable
    /// </summary>
    public class CustomerLookupWindowWrapper : ICustomerLookupWindowWrapper
    {
        private PosMainWindow OwnerWindow { get; set; }

        public CustomerLookupWindowWrapper(PosMainWindow ownerWindow)
        {
            OwnerWindow = ownerWindow;
        }

        public string GetAccountNumber()
        {
            var window = new CustomerLookupWindow { Owner = OwnerWindow };
            window.ShowDialog();

            // Returns null for a cancelled dialog or blank text; otherwise returns the trimmed
            // text, which passed validation if OK was used.
            if (window.ViewModel.WasCanceled || string.IsNullOrEmpty(window.ViewModel.LookupText))
            {
                return null;
            }

            return window.ViewModel.LookupText;
        }
    }
}
