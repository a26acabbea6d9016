/*
 * Runs a customer lookup against the loyalty service and applies the result to an order. The
 * parameterless path refuses orders that already have a customer, asks the cashier for account
 * details and hands them to the main overload. That overload fetches the user, records the point
 * balance and assigns the customer. It then picks offers, automatically when there is exactly one
 * and otherwise through the reward dialog. Either a typed code or the selected offers go to
 * IValidateOfferAndProcess. Unreachable-service errors go to the offline handler, and other
 * failures go to IExceptionHandler.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Handlers.DialogBox;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.Loyalty.SessionM.Properties;
using Pos.State;
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Resources;

namespace Pos.Loyalty.SessionM.Handlers.Lookup
{
    public class LookupHandler : ILookupHandler
    {
        readonly string NL = Environment.NewLine;
        private IOrderHelper _orderHelper;
        private IDialogBoxHandler _dialogBoxHandler;
        private IExceptionHandler _exceptionHandler;
        private IValidateOfferAndProcess _validateOfferAndProcess;
        private ILogger _logger;
        private ILookupCustomerToSessionM _lookupCustomerToSessionM;

        public LookupHandler(IOrderHelper orderHelper, IDialogBoxHandler dialogBoxHandler, 
            IExceptionHandler exceptionHandler, IValidateOfferAndProcess validateOfferAndProcess, 
            ILogger logger, ILookupCustomerToSessionM lookupCustomerToSessionM)
        {
            _orderHelper = orderHelper;
            _dialogBoxHandler = dialogBoxHandler;
            _exceptionHandler = exceptionHandler;
            _validateOfferAndProcess = validateOfferAndProcess;
            _logger = logger;
            _lookupCustomerToSessionM = lookupCustomerToSessionM;
        }
        /// <summary>
        /// Returns false without prompting when the order already has a customer account number. A
        /// canceled prompt gives null info, which the overload below turns into false.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            try
            {
                if (!string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    _dialogBoxHandler?.Show(UserMessages.CustomerAlreadyAssigned);
                    return false;
                }
                
                var userLookupInfo = _dialogBoxHandler?.PromptForAccountInfo();
                return LookupCustomer(order, userLookupInfo, true);
            }
            catch (Exception e)
            {
                _exceptionHandler?.HandleException(e);
                return false;
            }
        }

        public bool LookupCustomer(Order order, LoyaltyAccountInfo userLookupInfo, bool showMessage = true)
        {
            try
            {
                if (userLookupInfo == null)
                {
                    _logger?.LogDebug("Exiting LookupCustomer as userLookupInfo is null");
                    return false;
                }

                Client.User user;
                try
                {
                    user = _lookupCustomerToSessionM?.LookupCustomerInternal(userLookupInfo, order, null);
                    if (user != null)
                        order.SetAdditionalDataValue("SessionM_PointsBalance", user.points.ToString());
                }
                catch (LoyaltyUnreachableException)
                {
                    // An unreachable service sends the order to offline handling, which may apply
                    // the fallback discount, and the lookup reports false.
                    _exceptionHandler?.HandleSessionMOffline(order, "LookupCustomer", showMessage);
                    return false;
                }

                // The non-short-circuit & on two bools gives the same result as &&. When no user
                // is found and messages are suppressed, this branch is skipped and the account
                // number is treated as an offer code at the end.
                if (user == null & showMessage)
                {
                    _dialogBoxHandler?.Show(Properties.Resources.SessionM_LookupUserNotFound);
                    return false;
                }
                if (user != null)
                {
                    _orderHelper?.AssignCustomerToOrder(order, user, userLookupInfo);
                    Tuple<string, System.Collections.Generic.List<Client.Discount>> results;
                    // Exactly one offer is applied without showing the dialog; results then has a
                    // null code and a one-item list. Null or several offers open the reward dialog
                    // instead.
                    if (user.offers?.Length == 1)
                    {
                        var singleOffer = user.offers.First();
                        _logger?.LogDebug("SessionM - Auto-applying offer: " + singleOffer.reference_id);
                        results = new Tuple<string, System.Collections.Generic.List<Client.Discount>>(null, new System.Collections.Generic.List<Client.Discount> { singleOffer });
                    }
                    else
                    {
                        results = _dialogBoxHandler?.ShowRewardListDialog(order, user);
                    }

                    string redemptionCode = results.Item1;
                    System.Collections.Generic.List<Client.Discount> selectedOffers = results.Item2;
                    // Anything to redeem on an order with no active items is refused before
                    // validation, so the customer stays assigned but no offer is processed.
                    if (!string.IsNullOrWhiteSpace(redemptionCode) || selectedOffers.Count > 0)
                    {
                        if (_orderHelper?.OrderHasNoActiveItems(order) ?? false)
                        {
                            _dialogBoxHandler?.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                            return false;
                        }
                    }

                    // A typed code takes priority over ticked offers; when both are present, the
                    // selected offers are not processed here.
                    if (!string.IsNullOrWhiteSpace(redemptionCode))
                    {
                        _logger?.LogDebug("redemptionCode is not null so proceeding to ValidateOfferCodeAndAssignCustomerToOrder");
                        return _validateOfferAndProcess.ValidateOfferCodeAndAssignCustomerToOrder(order, redemptionCode, _orderHelper?.GetLocalInfo(order), "LookupCustomer", true);
                    }

                    //Now validate the offers
                    _logger?.LogDebug("redemptionCode is null so proceeding to ModifyOffersValidateAndAssignToOrder");
                    return _validateOfferAndProcess.ModifyOffersValidateAndAssignToOrder(order, selectedOffers);
                }

                //proceed with validate offer code as before
                _logger?.LogDebug("user is null so proceeding to ValidateOfferCodeAndAssignCustomerToOrder");

                // Reached only when no user was found and showMessage is false. The account number
                // is then validated as an offer code, with the final flag false rather than true
                // as in the user path.
                return _validateOfferAndProcess.ValidateOfferCodeAndAssignCustomerToOrder(order, userLookupInfo.AccountNumber, _orderHelper?.GetLocalInfo(order), "LookupCustomer", false);
            }
            catch (Exception e)
            {
                // HandleException rethrows loyalty and unsupported-operation errors, so this
                // return is reached only for other exceptions.
                _exceptionHandler?.HandleException(e);
                return false;
            }
        }
    }
}
