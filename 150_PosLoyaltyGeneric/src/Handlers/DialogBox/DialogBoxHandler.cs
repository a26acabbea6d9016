/*
 * Gives the generic loyalty handlers their user interface: a plain message, a modal lookup dialog
 * for the customer's identifier, and an offer list for picking rewards. Both dialogs are owned by
 * the main window passed in. A null result from either prompt means the user backed out, and the
 * lookup handler reads it that way.
 */
using System.Collections.Generic;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Generic.Handlers.DialogBox
{
    public class DialogBoxHandler : IDialogBoxHandler
    {
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly PosMainWindow _ownerWindow;

        public DialogBoxHandler(IOrderingFunctionHelper orderingFunctionHelper, PosMainWindow ownerWindow)
        {
            _orderingFunctionHelper = orderingFunctionHelper;
            _ownerWindow = ownerWindow;
        }

        public void Show(string message)
        {
            PosClientMessageBox.Show(message);
        }

        public GenericLoyaltyAccountInfo PromptForAccountInfo()
        {
            var dialog = new CustomerLookupDialog { Owner = _ownerWindow };
            dialog.ShowDialog();

            var viewModel = dialog.ViewModel;
            // Cancel or empty text both give null, and LookupHandler.Lookup returns false for a
            // null account.
            if (viewModel.WasCanceled || string.IsNullOrEmpty(viewModel.LookupText))
            {
                return null;
            }

            switch (viewModel.LookupMode)
            {
                case GenericCustomerLookupViewModel.CustomerLookupMode.Email:
                    return GenericLoyaltyAccountInfo.FromEmailAddress(viewModel.LookupText);
                case GenericCustomerLookupViewModel.CustomerLookupMode.Phone:
                    return GenericLoyaltyAccountInfo.FromPhoneNumber(viewModel.LookupText);
                case GenericCustomerLookupViewModel.CustomerLookupMode.Other:
                    return GenericLoyaltyAccountInfo.FromOther(viewModel.LookupText);
                // This covers the account number mode and any mode not listed above.
                default:
                    return GenericLoyaltyAccountInfo.FromAccountNumber(viewModel.LookupText);
            }
        }

        public List<GenericRewardViewModel> PromptForRewards(GenericLoyaltyAccountViewModel account)
        {
            var dialog = new OfferListDialog(account, _orderingFunctionHelper) { Owner = _ownerWindow };
            // Null when the dialog is not confirmed; LookupHandler then redeems nothing from the
            // offer list.
            return dialog.Show() ? dialog.SelectedRewards : null;
        }
    }
}
