/*
 * Voids loyalty offers on an order and revalidates the offers that remain. VoidRewards maps order
 * discount ids to active discounts and parses each discount's ExternalLoyaltyAccount string into a
 * Client.Discount. It then unlocks each offer through the SessionM client inside the window
 * controller's wait action, and soft-removes the offer from the order when the call returns OK.
 * ModifyOrder waits briefly when the order has active discounts, then revalidates every SessionM
 * offer in the order. Exceptions in either public method go to the exception handler instead of
 * propagating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Loyalty.SessionM.Handlers.Void
{
    public class VoidHandler : IVoidHandler
    {
        private readonly ISessionMWindowController _sessionMWindowController;
        private readonly IOrderHelper _orderHelper;
        private readonly Client.ISessionMClient _sessionMClient;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IValidateOfferAndProcess _validateOfferAndProcess;
        private readonly Windows.IClientInterface _clientInterface;
        private readonly ILogger _logger;
        private readonly IRemoveOffersAndProcess _removeOffersAndProcess;
        private readonly string NL = Environment.NewLine;

        public VoidHandler(
            Client.ISessionMClient sessionMClient,
            IOrderHelper orderHelper,
            Windows.IClientInterface clientInterface,
            IExceptionHandler exceptionHandler,
            IValidateOfferAndProcess validateOfferAndProcess,
            ILogger logger,
            ISessionMWindowController sessionMWindowController,
            IRemoveOffersAndProcess removeOffersAndProcess)
        {
            _orderHelper = orderHelper;
            _sessionMClient = sessionMClient;
            _exceptionHandler = exceptionHandler;
            _validateOfferAndProcess = validateOfferAndProcess;
            _logger = logger;
            _clientInterface = clientInterface;
            _sessionMWindowController = sessionMWindowController;
            _removeOffersAndProcess = removeOffersAndProcess;
        }

        /// <summary>
        /// Keeps only the active discounts whose Id is in the list, and drops a discount whose
        /// ExternalLoyaltyAccount text fails Client.Discount.FromString. For ids [5, 7] on an order
        /// whose active discounts are 5 and 9, only discount 5 is parsed.
        /// </summary>
        private List<Client.Discount> GetSessionMOffersFromOrderDiscountIds(Order order, List<int> orderDiscountIds)
        {
            var discounts = new List<Client.Discount>();
            var orderDiscounts = GetActiveDiscounts(order).Where(t => orderDiscountIds.Contains(t.Id))
                .Select(t => t.ExternalLoyaltyAccount);
            foreach (var orderDiscount in orderDiscounts)
            {
                if (Client.Discount.FromString(orderDiscount, out var discount))
                {
                    discounts.Add(discount);
                }
            }
            return discounts;
        }

        public bool ModifyOrder(Order order)
        {
            try
            {
                // Wait briefly so that pending discount triggers are processed before the offers are validated.
                if (GetActiveDiscounts(order)?.Count() > 0)
                {
                    // Sleep is virtual, so a subclass can shorten or skip the 300 ms wait.
                    Sleep();
                    // Recounts after the wait. A drop to zero means the discounts changed in the
                    // background, which is logged but does not stop validation.
                    var discountCount = GetActiveDiscounts(order)?.Count();
                    if (discountCount == 0)
                        _logger.LogError(GetType().Name + ".ModifyOrder: Unexpected timing issue with number of discounts in order -- background change detected");
                }

                var offersInOrder = _orderHelper?.GetAllSessionMOffersInOrder(order);
                // Passes every SessionM offer still in the order, with the final argument true, so
                // the remaining offers are checked again after a void.
                _validateOfferAndProcess.ValidateOffersAndAssignToOrder(order, offersInOrder, _orderHelper.GetLocalInfo(order), true);
                return true;
            }
            catch (Exception ex)
            {
                _exceptionHandler?.HandleException(ex);
                // The exception is not rethrown; false reports the failure to the caller.
                return false;
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply the active discounts instead of reading them from the
        /// order.
        /// </summary>
        protected virtual IEnumerable<OrderDiscount> GetActiveDiscounts(Order order) { return order.GetActiveDiscounts(); }

        /// <summary>
        /// Tries every offer even after one fails, and returns only the failures, so an empty list
        /// means all offers were unlocked.
        /// </summary>
        private List<Client.Discount> RemoveOffersFromOrderAndUnlock(Order order2, List<Client.Discount> offersToRemove2, bool softDelete2 = false)
        {
            var offersFailedToRemove = new List<Client.Discount>();
            foreach (var offer in offersToRemove2)
            {
                if (!RemoveOfferFromOrderAndUnlock(order2, offer, softDelete2))
                    offersFailedToRemove.Add(offer);
            }
            return offersFailedToRemove;
        }


        private bool RemoveOfferFromOrderAndUnlock(Order order3, Client.Discount discount3, bool softDelete3 = false)
        {
            try {
                Client.GeneralResponseContainer unlockResponse;
                // For a reopened order the offer is unlocked and then reinstated, and only the
                // reinstate response's status decides success.
                if (order3.Reopened) {
                    // force unlock the offer so it can be reinstated
                    unlockResponse = _sessionMClient.UnlockOffer(discount3.reference_id, order3.OwnerId.ToString(), _orderHelper.GetLocalInfo(order3));
                    unlockResponse = _sessionMClient.ReinstateOffer(discount3.reference_id, order3.OwnerId.ToString(), _orderHelper.GetLocalInfo(order3));
                } else {
                    unlockResponse = _sessionMClient.UnlockOffer(discount3.reference_id, order3.OwnerId.ToString(), _orderHelper.GetLocalInfo(order3));
                }

                // Status is compared case-insensitively against OK, and a null status fails. Any
                // exception, including one from a null response, lands in the empty catch and
                // yields false.
                if (unlockResponse.status?.ToUpper() == "OK")
                {
                    // On a closed order the offer is unlocked on the server, but the order itself
                    // is left unchanged, and the call still counts as success.
                    if (!order3.Closed)
                    {
                        if (softDelete3)
                        {
                            _removeOffersAndProcess?.SoftRemoveOfferFromOrder(order3, discount3);
                        }
                        else
                        {
                            _orderHelper?.RemoveOfferFromOrder(order3, discount3);
                        }
                    }
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// An empty or null list returns true without any calls. If any offer fails, the offline
        /// handler is called once for the order and false is returned; offers that were already
        /// unlocked stay removed.
        /// </summary>
        private bool RemoveOffersFromOrderAndUnlockWithPrompt(Order order, List<Client.Discount> offersToRemove, bool softDelete = false)
        {
            if (offersToRemove?.Count > 0)
            {
                var itemsFailedToRemove = _sessionMWindowController.PerformWaitAction(
                                                                                () => RemoveOffersFromOrderAndUnlock(order, offersToRemove, softDelete));

                if (itemsFailedToRemove != null && itemsFailedToRemove.Count > 0)
                {
                    _exceptionHandler?.HandleSessionMOffline(order, "LookupCustomer", true);
                    return false;
                }
            }
            return true;
        }

        protected virtual void Sleep() {
            System.Threading.Thread.Sleep(300);
        }
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                // Null or empty ids end the call before any lookup.
                if (orderDiscountIds == null || orderDiscountIds.Count() < 1)
                {
                    _logger?.LogDebug("Exiting VoidRewards as orderDiscountIds is null");
                    return;
                }

                var sessionMOffersInOrderWithDiscountId = GetSessionMOffersFromOrderDiscountIds(order, orderDiscountIds.ToList());

                // Voids use soft removal. The result is not used here because failures are already
                // reported through the offline handler.
                RemoveOffersFromOrderAndUnlockWithPrompt(order, sessionMOffersInOrderWithDiscountId, true);
            }
            catch(Exception ex)
            {
                _exceptionHandler?.HandleException(ex);
                return;
            }
        }
    }
}
