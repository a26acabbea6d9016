/*
 * Drives loyalty redemption from the register. With no customer on the order, the cashier scans or
 * types an offer code, and validating that code also assigns the customer. With a customer, the
 * account is looked up and the reward list dialog lets the cashier pick a new code or change the
 * set of offers. That choice is passed on to the validator. Empty orders, unknown users and an
 * unreachable service each end the flow with a message or the offline handler, and any other
 * exception goes to the exception handler.
 */
using Pos.State;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.DialogBox;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.Utilities;
using Pos.Windows.Common;
using System;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Properties;

namespace Pos.Loyalty.SessionM.Handlers.Redeem
{
    public class RedeemHandler : IRedeemHandler
    {
        private IOrderHelper _orderHelper;
        private IDialogBoxHandler _dialogBoxHandler;
        private IExceptionHandler _exceptionHandler;
        private IValidateOfferAndProcess _validateOfferAndProcess;
        private ILookupCustomerToSessionM _lookupCustomerToSessionM;
        private IOrderingFunctionHelper _orderingFunctionHelper;

        public RedeemHandler(IOrderHelper orderHelper, IDialogBoxHandler dialogBoxHandler, 
            IExceptionHandler exceptionHandler, IValidateOfferAndProcess validateOfferAndProcess, 
            ILookupCustomerToSessionM lookupCustomerToSessionM, IOrderingFunctionHelper orderingFunctionHelper)
        {
            _orderHelper = orderHelper;
            _dialogBoxHandler = dialogBoxHandler;
            _exceptionHandler = exceptionHandler;
            _validateOfferAndProcess = validateOfferAndProcess;
            _lookupCustomerToSessionM = lookupCustomerToSessionM;
            _orderingFunctionHelper = orderingFunctionHelper;
        }

        public void RedeemRewards(Pos.State.Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                // An order with no active items and no customer is refused at once. An empty order
                // that has a customer continues, so the reward list can still be shown, and is
                // blocked further down only if an offer is chosen.
                if ((_orderHelper?.OrderHasNoActiveItems(order) ?? false) && !order.CustomerAssigned)
                {
                    _dialogBoxHandler?.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return;
                }

                if (!order.CustomerAssigned)
                {
                    // Returns null when the keyboard prompt is cancelled or left blank. That null
                    // is passed to the validator unchanged.
                    var code = PromptForOfferCode();
                    _validateOfferAndProcess?.ValidateOfferCodeAndAssignCustomerToOrder(order, code, _orderHelper?.GetLocalInfo(order), nameof(RedeemRewards));
                }
                else
                {
                    //identify the user before attempting to validate and redeem an offer
                    Pos.Loyalty.SessionM.Client.User user = null;
                    try
                    {
                        // The account to look up is rebuilt from the order's stored customer
                        // account number.
                        var info = LoyaltyAccountInfo.FromAccountNumber(order.CustomerAccountNumber);
                        user = _lookupCustomerToSessionM?.LookupCustomerInternal(info, order, null);
                    }
                    catch(LoyaltyUnreachableException)
                    {
                        // An unreachable loyalty service is handled as offline and the redemption
                        // stops here.
                        _exceptionHandler?.HandleSessionMOffline(order, nameof(RedeemRewards));
                        return;
                    }

                    if (user == null)
                    {
                        _dialogBoxHandler?.Show(Properties.Resources.SessionM_LookupUserNotFound);
                        return;
                    }

                    //get any offer codes that have been selected
                    var selectedOfferInfo = _dialogBoxHandler?.ShowRewardListDialog(order, user);
                    // Item1 is treated as a newly entered offer code and Item2 as the list of
                    // selected offers. A null dialog result leaves both null.
                    var selectedOfferCode = selectedOfferInfo?.Item1;
                    var selectedOffers = selectedOfferInfo?.Item2;

                    //if an offer has been selected and the current order doesn't contain any items, skip adding the offer to the order
                    if (!string.IsNullOrWhiteSpace(selectedOfferCode) || (selectedOffers?.Count > 0))
                    {
                        if (_orderHelper?.OrderHasNoActiveItems(order) ?? false)
                        {
                            _dialogBoxHandler?.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                            return;
                        }
                    }

                    //Check if any offer has been newly added and need to get validated and applied to the order
                    if(!string.IsNullOrWhiteSpace(selectedOfferCode))
                    {
                        _validateOfferAndProcess?.ValidateOfferCodeAndAssignCustomerToOrder(order, selectedOfferCode, _orderHelper?.GetLocalInfo(order), nameof(RedeemRewards));
                    }
                    else
                    {
                        _validateOfferAndProcess?.ModifyOffersValidateAndAssignToOrder(order, selectedOffers);
                    }
                }
            }
            catch (Exception ex)
            {
                _exceptionHandler?.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the typed or scanned text only when the keyboard dialog reports success and the
        /// text is non-empty. Otherwise it returns null.
        /// </summary>
        private string PromptForOfferCode()
        {
            string input;
            bool result = _orderingFunctionHelper.GetKeyboardText(Properties.Resources.ScanOrEnterARedemptionCode, null, 0, true, Properties.Resources.ScanOrEnterARedemptionCode, false, out input);
            if (!result || string.IsNullOrEmpty(input))
            {
                return null;
            }
            return input;
        }
    }
}
