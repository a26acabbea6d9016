/*
 * Unlocks loyalty offers on the server and then takes them off the order, either by removing the
 * discount or by soft-removing it. Soft removal keeps the discount but clears its external loyalty
 * link. Each offer is handled on its own and failures are collected, so one bad offer does not
 * stop the rest. If any offer fails, the caller is told the provider is offline and receives
 * false.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
    using Discount = Pos.Loyalty.SessionM.Client.Discount;

    public class RemoveOffersAndProcess : IRemoveOffersAndProcess
    {
        private ILogger _logger;
        private IClientInterface _clientInterface;
        private IExceptionHandler _exceptionHandler;
        private SessionMClient _sessionMClient;
        private ISessionMWindowController _sessionMWindowController;
        private IOrderHelper _orderHelper;

        public RemoveOffersAndProcess(ILogger logger, IClientInterface clientInterface, IExceptionHandler exceptionHandler, SessionMClient sessionMClient, 
            ISessionMWindowController sessionMWindowController, IOrderHelper orderHelper)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _exceptionHandler = exceptionHandler;
            _sessionMClient = sessionMClient;
            _sessionMWindowController = sessionMWindowController;
            _orderHelper = orderHelper;
        }

        /// <summary>
        /// Returns true when the list is null or empty, or when every offer was unlocked. Returns
        /// false after reporting the provider offline when at least one offer failed. If there is
        /// no window controller, the removal never runs and the method returns true.
        /// </summary>
        public bool RemoveOffersFromOrderAndUnlockWithPrompt(Order order, List<Discount> offersToRemove, LocalRequestInfo localRequestInfo, bool softDelete = false)
        {
            if (offersToRemove?.Count > 0)
            {
                var offersToReInstate = this._sessionMWindowController?.PerformWaitAction(() =>
                {
                    return RemoveOffersFromOrderAndUnlock(order, offersToRemove, localRequestInfo, softDelete);
                });

                if (offersToReInstate != null && offersToReInstate.Count > 0)
                {
                    _exceptionHandler?.HandleSessionMOffline(order, "LookupCustomer", true);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Soft removal leaves the discount on the order but detaches it from the offer. It does
        /// this by nulling ExternalLoyaltyAccount on every loyalty-award discount whose serialized
        /// offer has the same reference_id as the given offer.
        /// </summary>
        public void SoftRemoveOfferFromOrder(Order order, Discount offer)
        {           
            if (offer == null) return;
            var sessionMDiscounts = order.GetActiveDiscounts().Where(discount => discount.Source == DiscountSource.LoyaltyAward).ToList();
                         
            if (sessionMDiscounts?.Count == 0) return;

            foreach(var disc in sessionMDiscounts)
            {                
                // Discounts whose ExternalLoyaltyAccount does not parse as an offer are left
                // untouched.
                if(Discount.FromString(disc.ExternalLoyaltyAccount, out Discount sessionMOffer))
                {
                    if(sessionMOffer.reference_id == offer.reference_id)
                    {
                        disc.ExternalLoyaltyAccount = null;
                    }
                }
            }

        }

        /// <summary>
        /// Gives back the offers that could not be unlocked and removed, so an empty list means
        /// every offer succeeded.
        /// </summary>
        private List<Discount> RemoveOffersFromOrderAndUnlock(Order order, List<Discount> offersToRemove, LocalRequestInfo localRequestInfo, bool softDelete = false)
        {
            List<Discount> failedOffersToRemove = new List<Discount>();

            // Release each offer that has been removed.
            foreach (Discount discount in offersToRemove)
            {
                if (!RemoveOfferFromOrderAndUnlockOffer(order, discount, localRequestInfo, softDelete))
                    failedOffersToRemove.Add(discount); // accumulate all failures
            }

            return failedOffersToRemove;
        }

        /// <summary>
        /// Unlocks and then removes the offer from the order.
        /// </summary>
        /// <remarks>
        /// An offer must be first unlocked and when that completes successfully then it is removed from the order.
        /// </remarks>
        private bool RemoveOfferFromOrderAndUnlockOffer(Order order, Discount discount, LocalRequestInfo localRequestInfo, bool softDelete = false)
        {
            try
            {                
                GeneralResponseContainer response;
                // A reopened order unlocks the offer and then reinstates it. Only the reinstate
                // response decides success, and the unlock response is overwritten.
                if (order.Reopened)
                {
                    response = _sessionMClient.UnlockOffer(discount.reference_id, order.OwnerId.ToString(), localRequestInfo);                    
                    response = _sessionMClient.ReinstateOffer(discount.reference_id, order.OwnerId.ToString(), localRequestInfo);
                }
                else
                {
                    response = _sessionMClient.UnlockOffer(discount.reference_id, order.OwnerId.ToString(), localRequestInfo);
                }
                

                // The status check ignores case, so "ok" and "OK" both count. A null status counts
                // as failure.
                if (response.status?.ToUpper() == "OK")
                {
                    // Don't clear offers if the order is closed.
                    if (!order.Closed)
                    {
                        if (softDelete)
                        {
                            SoftRemoveOfferFromOrder(order, discount);
                        }
                        else
                        {
                            _orderHelper?.RemoveOfferFromOrder(order, discount);
                        }                        
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {                
                // An exception from any server call is logged and the offer is treated as failed,
                // so it ends up in the caller's failure list.
                _logger?.LogError("Failed logic in " + nameof(RemoveOffersFromOrderAndUnlockWithPrompt) + "\nMessage: " + ex.Message);                
            }
            return false;
        }
    }
}
