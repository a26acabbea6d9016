/*
 * Locks loyalty offers against a transaction built from the order and puts the server-approved
 * offers on it. Three entry points are provided. The first validates a single typed offer code and
 * may assign the offer's user as the customer. The second re-locks a list of offers one by one.
 * The third removes offers that are no longer wanted and then re-validates the rest. Every path
 * clears the order's existing SessionM offers before locking, so discounts added afterward come
 * only from lock responses or explicit re-adds. Offline errors are routed to the exception
 * handler, and rejected offers are shown in a dialog and unlocked.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Entity;
using Pos.Loyalty.SessionM.Handlers.DialogBox;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.Response;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.TransactionBuilder;
using Pos.Loyalty.SessionM.Properties;
using Pos.State;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
    public class ValidateOfferAndProcess: IValidateOfferAndProcess
    {
        private readonly ILogger _logger;
        private readonly IClientInterface _clientInterface;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IOrderHelper _orderHelper;
        private readonly ITransactionBuilderHandler _transactionBuilderHandler;
        private readonly IWebResponseHandler _webResponseHandler;
        private readonly IRemoveOffersAndProcess _removeOffersAndProcess;
        private readonly ISessionMWindowController _sessionMWindowController;
        private readonly IDialogBoxHandler _dialogBoxHandler;
        private readonly ISessionMClient _sessionMClient;

        public ValidateOfferAndProcess(
            ILogger logger, 
            IClientInterface clientInterface,
            IExceptionHandler exceptionHandler,
            IOrderHelper orderHelper,
            ITransactionBuilderHandler transactionBuilderHandler,
            IWebResponseHandler webResponseHandler,
            IRemoveOffersAndProcess removeOffersAndProcess,
            ISessionMWindowController sessionMWindowController,
            IDialogBoxHandler dialogBoxHandler,
            ISessionMClient sessionMClient)
        {
            _logger = logger;
            _exceptionHandler = exceptionHandler;
            _clientInterface = clientInterface;
            _orderHelper = orderHelper;
            _transactionBuilderHandler = transactionBuilderHandler;
            _webResponseHandler = webResponseHandler;
            _removeOffersAndProcess = removeOffersAndProcess;
            _sessionMWindowController = sessionMWindowController;
            _dialogBoxHandler = dialogBoxHandler;
            _sessionMClient = sessionMClient;
        }

        /// <summary>
        /// Returns whether the typed offer was added to the order. Blank codes, empty orders, null
        /// or invalid lock responses and zero-amount offers all give false. An offline provider
        /// gives true after the offline handling runs. callingMethodName is filled in by the
        /// compiler and is passed on to the offline handler.
        /// </summary>
        public bool ValidateOfferCodeAndAssignCustomerToOrder(Order order, string offerLookupCode, LocalRequestInfo localRequestInfo, [CallerMemberName] string callingMethodName = "", bool showErrorMessage = true)
        {
            if(string.IsNullOrWhiteSpace(offerLookupCode))
            {
                return false;
            }

            // Do not let someone assign a code and redeem on an open empty ticket
            if (!string.IsNullOrWhiteSpace(offerLookupCode))
            {
                // The comparison to true means a missing order helper does not block an empty
                // order.
                if (_orderHelper?.OrderHasNoActiveItems(order) == true)
                {
                    _dialogBoxHandler?.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return false;
                }
            }
                          
            // The code type is chosen by length alone: 32 characters or more means UserOfferId,
            // anything shorter means TTLcode. For example, a 6-character code is sent as TTLcode,
            // and a 36-character GUID string is sent as UserOfferId.
            OfferTypeEnum offerCodeType = offerLookupCode.Length >= 32
                                                    ? OfferTypeEnum.UserOfferId
                                                    : OfferTypeEnum.TTLcode;

            string offerType = offerCodeType.ToString();

            // Offers are cleared first, so the discounts read on the next line and sent in the
            // transaction no longer include SessionM offers.
            _orderHelper?.ClearSessionMOffers(order);

            var discounts = this._orderHelper?.GetAllDiscountsInOrder(order);

            var transaction = this._transactionBuilderHandler?.BuildTransaction(order, order.Id.ToString(), _clientInterface?.CurrentEmployeeId ?? 0, discounts, true, false);

            Pos.Loyalty.SessionM.Response.LockOfferResponse offerLookupResponse;
            try
            {
                offerLookupResponse = _sessionMClient.LockOffer(offerLookupCode, offerType, transaction, localRequestInfo);
            }
            catch (LoyaltyUnreachableException)
            {
                _exceptionHandler?.HandleSessionMOffline(order, callingMethodName, true);
                return true;
            }

            if (offerLookupResponse == null)
            {
                return false;
            }
            if (_webResponseHandler?.IsValidResponse(offerLookupResponse, true, nameof(ValidateOfferCodeAndAssignCustomerToOrder)) ==false)
            {
                return false;
            }

            // A payload whose amount is zero is rejected. A null payload makes amount?. null,
            // which is not equal to 0, so it moves on with a null offer.
            if (offerLookupResponse.payload?.amount == 0)
            {
                if(showErrorMessage)
                {
                    _dialogBoxHandler?.Show(Properties.Resources.SessionM_OfferWithoutNameCannotBeApplied);
                }
               
                return false;
            }

            Client.Discount offer = offerLookupResponse.payload;                

            // Adding the offer happens before any customer lookup, and this result alone is what
            // the method returns.
            bool offerAppliedSuccess = _orderHelper?.AddOrUpdateOfferToOrder(order, offer) ?? false;

            Guid offerUserId;
            // When the parse fails, offerUserId stays Guid.Empty, so a non-GUID user_id can still
            // qualify through the length test below.
            Guid.TryParse(offer?.user_id, out offerUserId);
            // If no one assigned to the order, see if there is a user on the offer.  Otherwise, we won't care becasue for validate offers, 
            // we only care about  getting the offer on the order.  Find the customer (if needed just to assign) after that is done.
            if (!order.CustomerAssigned && (offer != null && (offerUserId != Guid.Empty || offer.user_id?.Length > 5)))
            {
                CustomerLookupResponse customerLookupResponse;
                if (showErrorMessage)
                {
                    customerLookupResponse = _sessionMWindowController?.PerformWaitAction(() =>
                    {
                        return this._sessionMClient.LookupUser(string.Empty, string.Empty, offer.user_id, transaction, localRequestInfo);
                    });
                }
                else
                {
                    customerLookupResponse = this._sessionMClient.LookupUser(string.Empty, string.Empty, offer.user_id, transaction, localRequestInfo);
                }

                if ((bool)_webResponseHandler?.IsValidResponse(customerLookupResponse, true, nameof(ValidateOfferCodeAndAssignCustomerToOrder)))
                {
                    // The first user in the lookup payload becomes the order's customer.
                    if (customerLookupResponse != null)
                        _orderHelper?.AssignCustomerToOrder(order, customerLookupResponse.payload[0], null);
                }
            }

            return offerAppliedSuccess;
        }

        /// <summary>
        /// Each offer gets its own transaction. That transaction's discounts are read from the
        /// order at that moment, so it includes offers re-added in earlier iterations. Any error
        /// inside an iteration is logged by the outer catch and the loop goes on to the next offer.
        /// </summary>
        public void ValidateOffersAndAssignToOrder(Order order, IEnumerable<Client.Discount> offers, LocalRequestInfo localRequestInfo, bool addOfferBackIfLockFailed = false)
        {
            _orderHelper?.ClearSessionMOffers(order);            

            // The count of items that are not deleted, cleared or voided is taken once, after the
            // offers are cleared and before the loop starts.
            int validItems = order.Entries.Items.Where(i => !i.Deleted && !i.Cleared && !i.Voided).Count();
            
            foreach (Client.Discount offer in offers)
            {
                try
                {
                    var transaction = _transactionBuilderHandler?.BuildTransactionWithoutDiscounts(order: order, transactionId: order.Id.ToString(), currentEmployeeId: (_clientInterface?.CurrentEmployeeId ?? 0), closeOrder: false);
                    if (transaction == null)
                    {
                        throw new Exception("Failed to build transaction without discounts.");
                    }

                    transaction.discounts = _orderHelper?.GetAllDiscountsInOrder(order);

                    Pos.Loyalty.SessionM.Response.LockOfferResponse offerResponse;
                    try
                    {
                        // Retry the offer to give a backup in case the offer was AVAILABLE instead of COMPLETED.
                        if (order.Reopened)
                        {
                            _sessionMClient.ReinstateOffer(offer.reference_id, order.OwnerId.ToString(), localRequestInfo);
                        }

                        // With no valid items, break leaves the whole loop. The remaining offers
                        // then stay off the order, since they were cleared at the start.
                        if (validItems > 0)
                        {
                            offerResponse = _sessionMWindowController?.PerformWaitAction(() =>
                            {
                                return _sessionMClient.LockOffer(offer.reference_id, offer.reference_id_type, transaction, localRequestInfo);
                            });
                        
                        }
                        else
                        {                           
                            // Order is completely empty. No point in locking an offer.
                            break;                            
                        }                      
                    }
                    catch (LoyaltyUnreachableException e)
                    {
                        // When the provider is unreachable, the offer is either put back unlocked
                        // (when addOfferBackIfLockFailed is set) or reported offline. The offline
                        // report happens once for each offer that hits this path.
                        if(addOfferBackIfLockFailed)
                        {
                            _orderHelper?.AddOrUpdateOfferToOrder(order, offer);
                            continue;
                        }
                        else
                        {
                            _exceptionHandler?.HandleSessionMOffline(order, "ValidateOffersAndAssignToOrder", true);
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        _dialogBoxHandler?.Show(offer.display_name + " " + Properties.Resources.SessionM_OfferCannotBeApplied);
                        // On any other lock error the offer is shown as not applied; it is put
                        // back on the order only when addOfferBackIfLockFailed asks for that.
                        if (addOfferBackIfLockFailed)
                            _orderHelper?.AddOrUpdateOfferToOrder(order, offer);
                        continue;                        
                    }

                    // The offer is kept only when the response is valid and the amount is
                    // positive. In that case the server's payload is added rather than the offer
                    // that was passed in.
                    if (_webResponseHandler?.IsValidResponse(offerResponse, false, nameof(ValidateOffersAndAssignToOrder)) == true &&
                        offerResponse.payload?.amount > 0)
                    {
                        _orderHelper?.AddOrUpdateOfferToOrder(order, offerResponse.payload);
                    }
                    else
                    {
                        _dialogBoxHandler?.Show(offerResponse.errors?.Message);

                        var offerList = new List<Client.Discount>() { offer };
                        // A rejected offer is shown, then unlocked and hard-removed on its own. A
                        // failure there only triggers the offline prompt inside that call.
                        _removeOffersAndProcess.RemoveOffersFromOrderAndUnlockWithPrompt(order, offerList, localRequestInfo, false);
                    }
                }
                catch (Exception ex)
                {
                    _logger?.LogError("Failed to do logic " + nameof(ValidateOffersAndAssignToOrder) + "\nMessage: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true both when the unwanted offers could not be unlocked and when the
        /// re-validation ran. Returns false only when an exception escapes, and that exception is
        /// logged.
        /// </summary>
        public bool ModifyOffersValidateAndAssignToOrder(Order order, List<Client.Discount> offers)
        {
            try
            {
                List<Client.Discount> offersToRemove = _orderHelper.GetRemovedOffers(order, offers);
                // If any removed offer fails to unlock, the method stops before re-validating, and
                // the order keeps whatever state the removal left.
                if (!_removeOffersAndProcess.RemoveOffersFromOrderAndUnlockWithPrompt(order, offersToRemove, _orderHelper.GetLocalInfo(order), false))
                {
                    // Offers not removed / unlocked, return success
                    return true;
                }

                // Validate all the offers now in the modified order and assign them back to the order.
                _sessionMWindowController?.PerformWaitAction(() => { this.ValidateOffersAndAssignToOrder(order, offers, this._orderHelper?.GetLocalInfo(order), false); });

                return true;
            }
            catch(Exception ex)
            {
                _logger.LogError(ex, "Exception validating SessionM offers:" + Constants.NL + ex.Message);

                return false;
            }
        }
    }
}
