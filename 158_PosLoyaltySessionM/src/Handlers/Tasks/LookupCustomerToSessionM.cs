/*
 * Looks up a loyalty customer by email, phone or account number and returns the first matching
 * user, or null. When the order has active items, a fresh transaction is built from the order and
 * its discounts and sent with the lookup. The call runs either behind a wait dialog or directly,
 * depending on showErrorMessage. The response then passes through the web response handler before
 * the first payload entry is taken.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.Response;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.TransactionBuilder;
using Pos.Loyalty.SessionM.Properties;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{    
	public class LookupCustomerToSessionM : ILookupCustomerToSessionM
	{
        private IOrderHelper _orderHelper;
        private IWebResponseHandler _webResponseHandler;
        private ISessionMClient _sessionMClient;
        private ISessionMWindowController _sessionMWindowController;
        private ITransactionBuilderHandler _transactionBuilderHandler;
        private IClientInterface _clientInterface;

        public LookupCustomerToSessionM(IOrderHelper orderHelper, IWebResponseHandler webResponseHandler, ISessionMClient sessionMClient, ISessionMWindowController sessionMWindowController, ITransactionBuilderHandler transactionBuilderHandler, IClientInterface clientInterface)
        {
            _orderHelper = orderHelper;
            _webResponseHandler = webResponseHandler;
            _sessionMClient = sessionMClient;
            _sessionMWindowController = sessionMWindowController; 
            _transactionBuilderHandler = transactionBuilderHandler;
            _clientInterface = clientInterface;
        }

        public User LookupCustomerInternal(LoyaltyAccountInfo userLookupInfo, Order order, Transaction transaction, bool showErrorMessage = true)
        {
            Guard.ArgumentNotNull(userLookupInfo, "userLookupInfo");

            // A non-empty order replaces the caller's transaction with one built from its current
            // items and discounts. An empty order sends the transaction that was passed in, which
            // may be null.
            if (order.GetActiveItems().Count() != 0)
            {
                transaction = this._transactionBuilderHandler?.BuildTransaction(order, order.Id.ToString(), _clientInterface?.CurrentEmployeeId ?? 0, this._orderHelper.GetAllDiscountsInOrder(order), true, order.Closed);
            }

            CustomerLookupResponse response;

            // showErrorMessage picks between two paths. When true, the wait dialog is shown and
            // the response handler may report errors. When false, the lookup runs silently with no
            // dialog.
            if (showErrorMessage)
            {
                response = _sessionMWindowController?.PerformWaitAction(() => {
                    return this._sessionMClient.LookupUser(userLookupInfo.EmailAddress, userLookupInfo.PhoneNumber, userLookupInfo.AccountNumber, transaction, this._orderHelper?.GetLocalInfo(order));
                }, Properties.Resources.ContactingLoyaltyProvider);
            }
            else
            {
                response = this._sessionMClient.LookupUser(userLookupInfo.EmailAddress, userLookupInfo.PhoneNumber, userLookupInfo.AccountNumber, transaction, this._orderHelper?.GetLocalInfo(order));
            }

            // The check compares to false, so a missing response handler yields null rather than
            // false. In that case validation is skipped and the null and payload checks below
            // still apply.
            if (_webResponseHandler?.IsValidResponse(response, showErrorMessage, nameof(LookupCustomerInternal)) == false)
            {
                return null;
            }

            if (response == null)
            {
                return null;
            }
            
            // Returns null when the payload is null or empty.
            return response.payload?.FirstOrDefault();
        }
	}
}
