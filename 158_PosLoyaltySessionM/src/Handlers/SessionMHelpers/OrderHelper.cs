/*
 * Converts between an order's discount lines and SessionM offer objects, and applies offer changes
 * to the order through the client interface. A discount counts as an offer when its
 * ExternalLoyaltyAccount string parses with Discount.FromString, and offers are matched to
 * discounts by reference_id. Adding an offer first removes any discount with the same reference,
 * then applies a loyalty-award discount carrying the serialized offer. Clearing removes the
 * configured offline discount and every parsed offer, then recalculates totals. Client exceptions
 * are logged or shown in a message box and turned into a false result or ignored, never rethrown.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.Windows;
using Pos.Windows.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Loyalty.SessionM.Handlers.SessionMHelpers
{
    using Discount = Pos.Loyalty.SessionM.Client.Discount;

    public class OrderHelper : IOrderHelper
    {
        private ILogger _logger;
        private IClientInterface _clientInterface;
        private IAssignCustomerHandler _assignCustomerHandler;
        /// <summary>
        /// Optional. When it has no value, ClearSessionMOffers skips removing the offline discount.
        /// </summary>
        private int? _offlineDiscountId;
        /// <summary>
        /// Used when an offer's pos_discount_id matches no discount configured in settings.
        /// </summary>
        private int _defaultDiscountId;

        /// <summary>
        /// Convenience constructor that builds its own AssignCustomerHandler from the client
        /// interface.
        /// </summary>
        public OrderHelper(ILogger logger, IClientInterface clientInterface, int? offlineDiscountId, int defaultDiscountId):
            this(logger, clientInterface, new AssignCustomerHandler(clientInterface), offlineDiscountId, defaultDiscountId)
        {}

        public OrderHelper(ILogger logger, IClientInterface clientInterface, IAssignCustomerHandler assignCustomerHandler, int? offlineDiscountId, int defaultDiscountId)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _assignCustomerHandler = assignCustomerHandler;
            _offlineDiscountId = offlineDiscountId;
            _defaultDiscountId = defaultDiscountId;
        }

        /// <summary>
        /// Produces one entry per active discount, in the same order. Parsed offers are kept as
        /// they are. Any other discount becomes a REDEEMED entry with its amount, its name, its
        /// DiscountId as the reference id, a fixed source tag and the current UTC time.
        /// </summary>
        public Discount[] GetAllDiscountsInOrder(Pos.State.Order order)
        {
            var discounts = new List<Discount>();

            foreach (var discount in order.GetActiveDiscounts())
            {
                if (!string.IsNullOrWhiteSpace(discount.ExternalLoyaltyAccount) && Discount.FromString(discount.ExternalLoyaltyAccount, out var offer))
                {
                    discounts.Add(offer);
                }
                else
                {
                    discounts.Add(new Discount
                    {
                        amount = discount.Amount,
                        applied_time = DateTime.UtcNow,
                        display_name = discount.Name,
                        discount_source = "DALTEZA",
                        reference_id_type = "DALTEZA",
                        reference_id = discount.DiscountId.ToString(),
                        status = "REDEEMED"
                    });
                }
            }

            return discounts.ToArray();
        }

        public List<Discount> GetAllSessionMOffersInOrder(Pos.State.Order order)
        {
            var offers = new List<Discount>();
            // Discounts whose string does not parse are skipped, so the result can be shorter than
            // the active discount list.
            var externalLoyaltyAccounts = order.GetActiveDiscounts().Select(t => t.ExternalLoyaltyAccount);

            foreach (var offerAsString in externalLoyaltyAccounts)
            {
                if (Discount.FromString(offerAsString, out Discount offer))
                {
                    offers.Add(offer);
                }
            }

            return offers;
        }

        public bool OrderHasNoActiveItems(Pos.State.Order order)
        {
            var activeItems = order.GetActiveItems();
            // True when the active item sequence is non-null and empty, or when the order itself
            // is empty. A null item list falls back to IsEmpty alone.
            return (activeItems != null && activeItems.Count() == 0) || order.IsEmpty();
        }

        /// <summary>
        /// The offer list is read once before the loop, and each removal makes its own
        /// RemoveDiscounts call. Totals are recalculated after all removals.
        /// </summary>
        public void ClearSessionMOffers(Pos.State.Order order)
        {
            RemoveOfflineDiscountFromOrder(order);

            foreach (var offer in GetAllSessionMOffersInOrder(order))
            {
                RemoveOfferFromOrder(order, offer);
            }

            ReCalculateOrderTotal(order);
        }

        public bool AddOrUpdateOfferToOrder(Pos.State.Order order, Discount offer)
        {
            int discountIdToUpdate = GetOrderDiscountIdFromSessionMOffer(order, offer);
            // The lookup returns -1 when no discount carries this offer's reference, so nothing is
            // removed in that case. Otherwise the existing line is replaced, which keeps a single
            // discount per reference.
            if (discountIdToUpdate > 0)
            {
                var discountsToRemove = new IdList { discountIdToUpdate };
                _clientInterface.RemoveDiscounts(order.Id, discountsToRemove);
            }

            var fullOfferDetails = offer.ToString();
            // For example, a pos_discount_id of "12" gives 12 when a configured discount has Id
            // 12. Otherwise the default id is used.
            var syratorDiscountId = GetSyratorDiscountIdForSessionMOffer(offer);
            var itemsToIgnore = new IdList();

            foreach (var externalReferences in offer.discounted_line_ids?.ToList() ?? new List<string>())
            {
                // The split is on single '~' characters with empty pieces dropped, so "A~~~42"
                // gives ["A", "42"] and item 42 is ignored. A second piece that is not numeric is
                // skipped.
                if (int.TryParse(externalReferences.Split("~~~".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[1], out var itemId))
                {
                    itemsToIgnore.Add(itemId);
                }
            }

            try
            {
                // Applied with the LoyaltyAward source, which RemoveOfferFromOrder filters on. The
                // serialized offer is passed as the last argument.
                _clientInterface.ApplyDiscount(order.Id, syratorDiscountId, offer.amount, 0, itemsToIgnore, offer.display_name, Guid.Empty, -1,
                    0, 0, DiscountSource.LoyaltyAward, fullOfferDetails);
            }
            catch (ClientException e)
            {
                _logger.LogError(e, $"{nameof(AddOrUpdateOfferToOrder)} (SessionM): Could not add offer to order:{Constants.NL}{e.Message}");
                ShowMessageBox(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the assign handler, then stores the user's reference id, names and applicable
        /// account info on the order. Only ClientException is caught, showing a message and
        /// returning false.
        /// </summary>
        public bool AssignCustomerToOrder(Pos.State.Order order, Pos.Loyalty.SessionM.Client.User user, LoyaltyAccountInfo userLookupInfo)
        {
            try
            {
                _assignCustomerHandler?.AssignCustomerToOrder(order, user);
                SessionMData.AssignSessionMUserValuesToOrder(order, user.user_reference_id, user.first_name, user.last_name, userLookupInfo?.ApplicableAccountInfo);
                return true;
            }
            catch (ClientException clientException)
            {
                ShowMessageBox(clientException.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the order's offers whose reference_id is absent from selectedOffers, compared
        /// ordinally. For example, an order with A and B and a selection of B and C yields A.
        /// </summary>
        public List<Discount> GetRemovedOffers(Pos.State.Order order, List<Discount> selectedOffers)
        {
            var removedOffers = new List<Discount>();

            foreach (var orderOffer in GetAllSessionMOffersInOrder(order))
            {
                if (!selectedOffers.Any(offer => string.CompareOrdinal(offer.reference_id, orderOffer.reference_id) == 0))
                {
                    removedOffers.Add(orderOffer);
                }
            }
            return removedOffers;
        }

        public LocalRequestInfo GetLocalInfo(Pos.State.Order order)
        {
            // Builds the request info from the order's ids.
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
        }

        /// <summary>
        /// Returns true when there is nothing to do: a null offer, no loyalty-award discounts, or
        /// no matching reference. It returns false only when the client removal throws. Only the
        /// first match is removed.
        /// </summary>
        public bool RemoveOfferFromOrder(Pos.State.Order order, Discount offer)
        {
            if (offer == null)
            {
                return true;
            }

            var orderDiscounts = order.GetActiveDiscounts().Where(discount =>
                discount.Source == DiscountSource.LoyaltyAward).ToList();

            if (orderDiscounts?.Count == 0)
            {
                return true;
            }

            var discountsToRemove = new IdList();

            foreach (var orderDiscount in orderDiscounts)
            {
                if (Discount.FromString(orderDiscount.ExternalLoyaltyAccount, out var discountFullDetails) && discountFullDetails.reference_id == offer.reference_id)
                {
                    discountsToRemove.Add(orderDiscount.Id);
                    break;
                }
            }

            if (discountsToRemove.Count == 0)
            {
                _logger.LogDebug($"SessionM unmatched offer for deletion:{Constants.NL}{offer}");
                return true;
            }

            try
            {
                _clientInterface.RemoveDiscounts(order.Id, discountsToRemove);
            }
            catch (ClientException ex)
            {
                _logger?.LogError(ex, $"SessionMLoyaltyProvider error removing offer from order {order.Id}{Constants.NL}" +
                                            $"Offer: {offer.display_name} - {offer.reference_id}{Constants.NL}{ex.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the line Id of the first active discount whose string parses to the same
        /// reference_id, or -1 when none does.
        /// </summary>
        private int GetOrderDiscountIdFromSessionMOffer(Pos.State.Order order, Discount offer)
        {
            var allOffers = order.GetActiveDiscounts().Where(t => !string.IsNullOrWhiteSpace(t.ExternalLoyaltyAccount));

            foreach (var orderDiscount in allOffers)
            {
                if (Discount.FromString(orderDiscount.ExternalLoyaltyAccount, out var discount) && discount.reference_id == offer.reference_id)
                {
                    return orderDiscount.Id;
                }
            }

            return -1;
        }

        private int GetSyratorDiscountIdForSessionMOffer(Discount offer)
        {
            // Configured discount Ids are compared as strings, so int.Parse is only reached when
            // pos_discount_id is the text of an existing integer Id.
            if (_clientInterface.Settings.Discounts.Any(disc => disc.Value.Id.ToString() == offer.pos_discount_id))
            {
                return int.Parse(offer.pos_discount_id);
            }
            return _defaultDiscountId;
        }

        private void ReCalculateOrderTotal(Pos.State.Order order)
        {
            // Recalculation is skipped when there is no client interface.
            if (_clientInterface != null)
            {
                RunOrderRecalculation(order);
            }
        }

        /// <summary>
        /// Runs an OrderCalculator over the order with the current settings, state and local time.
        /// It is virtual so a subclass can replace it.
        /// </summary>
        public virtual void RunOrderRecalculation(Pos.State.Order order)
        {
            var calc = new OrderCalculator(order, false, _clientInterface.Settings, _clientInterface.State, 50.0160m, DateTime.Now);
            calc.Execute();
        }

        /// <summary>
        /// Removes only the first active discount whose DiscountId equals the configured offline
        /// id. A client failure is logged and otherwise ignored.
        /// </summary>
        private void RemoveOfflineDiscountFromOrder(Pos.State.Order order)
        {
            if (!_offlineDiscountId.HasValue)
            {
                return;
            }

            var orderDiscounts = order.GetActiveDiscounts().ToList();
            if (orderDiscounts?.Count == 0)
            {
                return;
            }

            var discountsToRemove = new IdList();

            foreach (var orderDiscount in orderDiscounts)
            {
                if (orderDiscount.DiscountId == _offlineDiscountId.Value)
                {
                    discountsToRemove.Add(orderDiscount.Id);
                    break;
                }
            }

            try
            {
                _clientInterface.RemoveDiscounts(order.Id, discountsToRemove);
            }
            catch (ClientException ex)
            {
                _logger?.LogError(ex, $"SessionMLoyaltyProvider error removing offline discount {_offlineDiscountId} from order {order.Id}{Constants.NL}" +
                                            $"{ex.Message}");
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace how messages are shown.
        /// </summary>
        public virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }
    }
}
