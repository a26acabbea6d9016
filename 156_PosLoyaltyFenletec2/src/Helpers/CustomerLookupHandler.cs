using Pos.Loyalty.Core;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    /// <summary>
    /// Shows the member lookup window over the owner window and turns the typed text into the
    /// account info of the chosen lookup mode; null when the window is cancelled or left empty.
    /// </summary>
    public class CustomerLookupHandler : ICustomerLookupHandler
    {
        private readonly PosMainWindow _ownerWindow;

        public CustomerLookupHandler(PosMainWindow ownerWindow)
        {
            _ownerWindow = ownerWindow;
        }

        public LoyaltyAccountInfo PromptForAccountInfo()
        {
            var window = new FenletecCustomerLookupWindow { Owner = _ownerWindow };
            window.ShowDialog();

            var viewModel = window.ViewModel;
            if (viewModel.WasCanceled || string.IsNullOrEmpty(viewModel.LookupText))
            {
                return null;
            }

            switch (viewModel.LookupMode)
            {
                case FenletecCustomerLookupViewModel.CustomerLookupMode.EmailAddress:
                    return LoyaltyAccountInfo.FromEmailAddress(viewModel.LookupText);
                case FenletecCustomerLookupViewModel.CustomerLookupMode.PhoneNumber:
                    return LoyaltyAccountInfo.FromPhoneNumber(viewModel.LookupText);
                default:
                    return LoyaltyAccountInfo.FromAccountNumber(viewModel.LookupText);
            }
        }
    }
}
