using Pos.Loyalty.Core;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    /// <summary>
    /// Shows the new-member form over the owner window, pre-filled from the scanned account info;
    /// null when the form is cancelled.
    /// </summary>
    public class CreateUserWindowHandler : ICreateUserWindowHandler
    {
        private readonly PosMainWindow _ownerWindow;

        public CreateUserWindowHandler(PosMainWindow ownerWindow)
        {
            _ownerWindow = ownerWindow;
        }

        public FenletecCreateNewUserViewModel PromptForUserCreateInfo(LoyaltyAccountInfo accountInfo)
        {
            var window = new FenletecCreateNewUserWindow(accountInfo ?? new LoyaltyAccountInfo()) { Owner = _ownerWindow };
            window.ShowDialog();

            return window.ViewModel.WasCanceled ? null : window.ViewModel;
        }
    }
}
