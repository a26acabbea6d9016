/*
 * Reports closed and reopened point-of-sale orders to the SessionM loyalty service, and releases a
 * customer's offers when that customer is taken off an order. Closing or reopening builds a
 * transaction from the order and its discounts through the transaction builder. The network calls
 * are then handed to the shared request queue as deferred actions, keyed by the order's customer
 * account number. A close queues the transaction, pauses, and then queues the employee upload.
 * Exceptions raised while building or queuing are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using Pos.State.Ordering;
using System.Threading;
using Pos.Loyalty.SessionM.Handlers.TransactionBuilder;

namespace Pos.Loyalty.SessionM.Handlers.Orders
{
    using Discount = Pos.Loyalty.SessionM.Client.Discount;

    public class OrderHandler : IOrderHandler
    {
        private ISessionMWindowController _sessionMWindowController;
        private IOrderHelper _orderHelper;
        private ISessionMClient _sessionMClient;
        private ILogger _logger;
        private ITransactionBuilderHandler _transactionBuilderHandler;
        private IClientInterface _clientInterface;
        /// <summary>
        /// Separates the parts of logged error messages.
        /// </summary>
        private readonly string NL = Environment.NewLine;

        public OrderHandler(ISessionMWindowController sessionMWindowController, IOrderHelper orderHelper,
            ISessionMClient sessionMClient, ILogger logger, ITransactionBuilderHandler transactionBuilderHandler,
            IClientInterface clientInterface)
        {
            _sessionMWindowController = sessionMWindowController;
            _orderHelper = orderHelper;
            _sessionMClient = sessionMClient;
            _logger = logger;
            _transactionBuilderHandler = transactionBuilderHandler;
            _clientInterface = clientInterface;
        }

        /// <summary>
        /// Empty orders are skipped. A future order (FutureOrder set) is closed directly on the
        /// calling thread. Any other order is closed inside the window controller's wait action, so
        /// when no controller was supplied, that close does not run.
        /// </summary>
        public void CloseOrder(Pos.State.Order order)
        {
            Guard.ArgumentNotNull(order, nameof(order));

            if (order.IsEmpty())
            {
                _logger?.LogDebug("Exiting CloseOrder as order is empty");
                return;
            }

            if (order.FutureOrder == null)
            {
                _sessionMWindowController?.PerformWaitAction(() =>
                {
                    CloseOrderInternal(order);
                });
            }
            else
            {
                CloseOrderInternal(order);
            }
        }

        /// <summary>
        /// Clears the stored user title, then releases every offer that parses from the order's
        /// active discounts, sending the order owner's id with each call. For a reopened order each
        /// offer is reinstated before it is unlocked. A failure on one offer is logged and the loop
        /// moves on to the next.
        /// </summary>
        public void RemoveCustomerFromOrder(Pos.State.Order order)
        {
            order.ClearAdditionalDataValue("SessionM_UserTitle");

            foreach (var offer in _orderHelper?.GetAllSessionMOffersInOrder(order) ?? new List<Discount>())
            {
                try
                {
                    if (order.Reopened)
                    {
                        _logger?.LogDebug("RemoveCustomerFromOrder : Reinstating order as order has been reopened");
                        _sessionMClient.ReinstateOffer(offer.reference_id, order.OwnerId.ToString(), _orderHelper?.GetLocalInfo(order));
                    }
                    _sessionMClient.UnlockOffer(offer.reference_id, order.OwnerId.ToString(), _orderHelper?.GetLocalInfo(order));
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"{GetType().Name}.RemoveCustomerFromOrder - Error removing offer {offer.display_name} {offer.reference_id}: {ex.Message}{NL}");
                }
            }
        }

        /// <summary>
        /// Resends only an order that already carries a transaction id in its SessionM data. Orders
        /// without one are ignored.
        /// </summary>
        public void ReopenOrder(Pos.State.Order order)
        {
            Guard.ArgumentNotNull(order, nameof(order));

            if (order.IsEmpty())
            {
                _logger?.LogDebug("Exiting ReopenOrder as order is empty");
                return;
            }

            var sessionMData = new SessionMData(order);
            var transactionId = sessionMData.TransactionId;

            if (!string.IsNullOrEmpty(transactionId))
            {
                _sessionMWindowController?.PerformWaitAction(() =>
                {
                    try
                    {
                        var discounts = _orderHelper?.GetAllDiscountsInOrder(order);
                        // Reuses the stored transaction id rather than the order id, and passes
                        // two explicit false flags that a close leaves at their defaults. An
                        // employee id of 0 is used when no client interface or employee id is
                        // available.
                        var transaction = _transactionBuilderHandler?.BuildTransaction(order, transactionId, _clientInterface?.CurrentEmployeeId ?? 0, discounts, false, false);
                        _logger.LogInformation("ReopenOrder (SessionM). Sending transaction asynchronously");

                        // The lambda captures the built transaction and the order. The queue
                        // decides when the call runs.
                        ProcessRequestThroughQueue(() =>
                        {
                            _sessionMClient.SendTransaction(transaction, _orderHelper?.GetLocalInfo(order));
                        }, order.CustomerAccountNumber, "send_transaction");
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, $"ReopenOrder (SessionM) - error sending transaction:{NL}{ex.Message}");
                    }

                });
            }
        }

        /// <summary>
        /// Builds the transaction using the order's own Id as its transaction id, with the
        /// discounts from GetAllDiscountsInOrder, then queues the transaction and the employee
        /// upload.
        /// </summary>
        private void CloseOrderInternal(Pos.State.Order order)
        {
            try
            {
                var discounts = _orderHelper?.GetAllDiscountsInOrder(order);

                var transaction = _transactionBuilderHandler?.BuildTransaction(order, order.Id.ToString(), _clientInterface?.CurrentEmployeeId ?? 0, discounts);

                var sessionMData = new SessionMData(order)
                {
                    TransactionId = transaction.transaction_id,
                    ReceiptCode = transaction.guest_receipt_code,
                    Discount = order.Discounts.Count > 0 ? order.Discounts.FirstOrDefault(d => !string.IsNullOrWhiteSpace(d.ExternalLoyaltyAccount))?.ExternalLoyaltyAccount : null
                };

                _logger.LogInformation("CloseOrder (SessionM). Sending transaction asynchronously");

                ProcessRequestThroughQueue(() =>
                {
                    _sessionMClient.SendTransaction(transaction, _orderHelper?.GetLocalInfo(order));
                }, order.CustomerAccountNumber, "send_transaction");

                // SessionM's API requires the transaction to be sent completely before the employee
                Thread.Sleep(250);

                // The 250 ms sleep above blocks the calling thread before the employee job is
                // queued. For non-future orders, that thread is inside the wait action.
                _logger.LogInformation("CloseOrder (SessionM). Sending employee asynchronously");

                ProcessRequestThroughQueue(() =>
                {
                    // Sends the current employee's id, first name and last name. The job is queued
                    // under the same request name and account number as the transaction.
                    _sessionMClient.UploadEmployee(_clientInterface.CurrentEmployee.Id, _clientInterface.CurrentEmployee.FirstName, _clientInterface.CurrentEmployee.LastName, _orderHelper?.GetLocalInfo(order));
                }, order.CustomerAccountNumber, "send_transaction");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"CloseOrder (SessionM) - error sending transaction:{NL}{ex.Message}");
            }
        }

        /// <summary>
        /// Wraps a network call as a named queue job. If no queue is returned, the request is
        /// dropped without any log entry.
        /// </summary>
        private void ProcessRequestThroughQueue(Action requestAction, string accountNumber, string requestName)
        {
            GetSessionMRequestQueue()?.AddRequestJob(requestName, accountNumber, requestAction);
        }

        /// <summary>
        /// Returns the shared singleton queue by default. It is virtual so a subclass can return a
        /// different queue.
        /// </summary>
        protected virtual ISessionMRequestQueue GetSessionMRequestQueue()
        {
            return SessionMRequestQueue.Instance;
        }
    }
}
