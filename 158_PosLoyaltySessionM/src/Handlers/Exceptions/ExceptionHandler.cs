/*
 * Decides what happens when the loyalty service fails. HandleSessionMOffline can tell the cashier,
 * then adds the configured offline discount to the order. It skips this when the order already
 * carries a loyalty offer or that discount, so a second outage does not add it again.
 * HandleException logs each exception and rethrows loyalty failures, wrapping
 * NotSupportedException first. All other exceptions are logged and swallowed.
 */
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Exceptions;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pos.Loyalty.SessionM.Handlers.Exceptions
{
    public class ExceptionHandler : IExceptionHandler
    {
        readonly string NL = Environment.NewLine;
        private ILogger _logger;
        private readonly string _offlineDiscountMessage;
        /// <summary>
        /// Null means no offline discount is configured: nothing is added and
        /// IsOfflineDiscountApplied reports false.
        /// </summary>
        private readonly int? _offlineDiscountId;
        private IOrderHelper _orderHelper;
        private IClientInterface _clientInterface;

        public ExceptionHandler(ILogger logger, IClientInterface clientInterface, string offlineDiscountMessage, 
            int? offlineDiscountId, IOrderHelper orderHelper)
        {
            _logger = logger;
            _offlineDiscountMessage = offlineDiscountMessage;
            _offlineDiscountId = offlineDiscountId;
            _orderHelper = orderHelper;
            _clientInterface = clientInterface;
        }
        public void HandleSessionMOffline(Order order, string callingMethodName, bool showMessage = true)
        {
            if (showMessage)
                PosClientMessageBox.Show(_offlineDiscountMessage);

            // An order that already holds a loyalty offer keeps it instead of getting the fallback
            // discount. A repeated offline event for the same order is logged but adds nothing.
            if (GetNumSessionMOffersInOrder(order) > 0 || IsOfflineDiscountApplied(order)) {
                _logger.LogWarning("SessionM API offline executing " + callingMethodName +
                                    ":" + NL + "Order already contains discount");
                return;
            }
            AddOfflineDiscountToOrder(order);
            _logger.LogWarning("SessionM API offline executing " + callingMethodName +
                                ":" + NL + "Offline discount applied");
        }

        /// <summary>
        /// LoyaltyException and NotSupportedException propagate out of this call, so a caller's
        /// following "return false" is reached only for exceptions swallowed here.
        /// </summary>
        public void HandleException(Exception exception)
        {
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }
            else if(exception is NotSupportedException)
            {
                LoyaltyException loyaltyException = new LoyaltyException(exception);
                LogError(loyaltyException);
                throw loyaltyException;
            }
            else
            {
                LogError(exception);
            }
        }

        private int GetNumSessionMOffersInOrder(Order order)
        {
            var sessionMOffers = _orderHelper?.GetAllSessionMOffersInOrder(order);
            if (sessionMOffers == null)
                return 0;
            return sessionMOffers.Count;
        }

        private bool IsOfflineDiscountApplied(Order order)
        {
            if (order == null || !_offlineDiscountId.HasValue)
                return false;

            // Only active discounts are checked, matched by DiscountId.
            var discounts = order.GetActiveDiscounts()?.ToList();
            if (discounts == null || discounts.Count < 1)
                return false;

            var discountsInOrder = discounts.Select(t => t.DiscountId).ToList();

            return discountsInOrder.Contains((int)_offlineDiscountId);
        }

        private void AddOfflineDiscountToOrder(Order order)
        {            
            if (!_offlineDiscountId.HasValue || _clientInterface == null)
                return;
            Discount offlineDiscount;
            // The offline discount id must exist in the client's discount settings, which supply
            // the amount, rate and name; an unknown id skips the discount without a log entry.
            if (!_clientInterface.Settings.Discounts.TryGetValue((int)_offlineDiscountId, out offlineDiscount))
                return;

            try
            {
                _clientInterface.ApplyDiscount(order.Id, (int)_offlineDiscountId,
                    offlineDiscount.MaximumAmount, offlineDiscount.Rate, new IdList(),
                    offlineDiscount.Name, Guid.Empty, -1, 0, 0, DiscountSource.Other, String.Empty);
            }
            catch (ClientException e)
            {
                // A ClientException is logged and not rethrown, so a failure to apply the fallback
                // does not propagate out of HandleSessionMOffline.
                _logger.LogError(e, "AddOfflineDiscountToOrder (SessionM): Could not add offline discount to order:" + NL + e.Message);
            }
        }


        /// <summary>
        /// CallerMemberName fills in the name of the method that called LogError, so the log shows
        /// where the error was handled.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "SessionM loyalty error in " + callingMethod);
        }        
    }
}
