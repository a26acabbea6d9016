/*
 * Keeps data derived from orders consistent inside the state processor and declares the
 * notifications it exposes. Modifier prices are recalculated recursively for a new destination.
 * Kitchen orders tied to an order are refreshed from that order's fields. Kitchen item ids are
 * remapped after orders are combined. The pricing and kitchen refresh paths branch on the current
 * state version, so their results depend on CurrentStateVersion. A group location number event
 * writes straight into the settings.
 */
using Syrator.Credit.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Persistence;
using Pos.State.Validation.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Processing
{
    public partial class StateProcessor : IStateProcessor
    {
        /// <summary>
        /// Walks the modifier tree depth first and reprices each modifier for destinationId at the
        /// given time. The item passed in is not repriced here; only its modifiers and their nested
        /// modifiers are.
        /// </summary>
        private void UpdateModifierPricesByDestination(OrderItemBase orderItem, DateTime time, int destinationId)
        {
            if (orderItem.Modifiers.Any())
            {
                foreach (var modifier in orderItem.Modifiers)
                {
                    // Only modifiers with a positive OriginalPrice are repriced. A free modifier
                    // keeps its current Price, but its nested modifiers are still visited below.
                    if (modifier.OriginalPrice > 0)
                    {
                        decimal newPrice;
                        // Because && binds tighter than ||, this tests three separate version
                        // ranges. For example, 3.85 falls in the second range and uses item-based
                        // pricing, while 3.81 falls in none and uses the calculator path.
                        if (State.CurrentStateVersion >= 3.80370m && State.CurrentStateVersion < 3.81000m ||
                            State.CurrentStateVersion >= 3.81420m && State.CurrentStateVersion < 3.90000m ||
                            State.CurrentStateVersion >= 3.90930m)
                        {
                            var modifiedItem = Settings.Items.GetById(modifier.ItemId);
                            // Gives the position of this modifier among its siblings in the same
                            // modifier group, in list order; the third modifier of a group gives
                            // 2. The price lookup receives this position together with the parent
                            // item.
                            var mgSortOrder = orderItem.Modifiers.Where(x => x.ModifierGroupId == modifier.ModifierGroupId).ToList().IndexOf(modifier);
                            newPrice = ItemHelper.GetItemPrice(modifiedItem, destinationId, time, CurrentStateVersion, modifier.ModifierGroupId, orderItem, false, mgSortOrder);
                        }
                        else
                        {
                            newPrice = ItemPriceCalculator.GetPrice(modifier.ItemId, time, destinationId, CurrentStateVersion);
                        }
                        modifier.Price = newPrice;
                    }

                    // The recursion runs whether or not this modifier was repriced, so nested
                    // modifiers under a free modifier are still updated.
                    UpdateModifierPricesByDestination(modifier, time, destinationId);
                }
            }
        }

        private void ProcessUpdateGroupLocationNumber(EventBase theEvent)
        {
            var evt = (UpdateGroupLocationNumberEvent)theEvent;
            Settings.GroupLocationNumber = evt.GroupLocationNumber;
        }

        private void UpdateKitchenOrders(Order order)
        {
            // A null order is logged as a warning and skipped rather than thrown.
            if (order == null)
            {
                Logger.LogWarning("Attempting to update KitchenOrders when Order is NULL.");
                return;
            }

            // Below state version 4.5010, kitchen orders are left untouched.
            if (CurrentStateVersion >= 4.5010m)
            {
                // Any failure while refreshing is logged and swallowed. Kitchen orders copied
                // before the failure keep their new values, and the rest keep their old ones.
                try
                {
                    List<KitchenOrder> tiedOrders = GetKitchenOrdersByOrderId(order.Id);

                    if (tiedOrders != null && tiedOrders.Count > 0)
                    {
                        foreach (KitchenOrder kitchenOrder in tiedOrders)
                        {
                            kitchenOrder.DestinationId = order.DestinationId;
                            kitchenOrder.FirstPaidTime = order.FirstPaidTime;
                            kitchenOrder.FutureOrderPickupTime = order.FutureOrder?.PickupTime;
                            // A zero or negative balance counts as no balance due.
                            kitchenOrder.HasBalanceAboveZero = order.Balance > 0;
                            kitchenOrder.IsCustomerAssigned = order.CustomerAssigned;
                            kitchenOrder.IsFutureOrder = order.FutureOrder != null;
                            kitchenOrder.LaneId = order.LaneId;
                            kitchenOrder.OpenTime = order.OpenTime;
                            // The name comes from State rather than from the order object.
                            kitchenOrder.OrderName = State.GetOrderName(order.Id);
                            kitchenOrder.OrderNumber = order.Number;
                            kitchenOrder.OwnerId = order.OwnerId;
                            kitchenOrder.PartyId = order.PartyId;
                            kitchenOrder.Source = order.Source;
                            kitchenOrder.Total = order.Total;
                        }
                    }
                }
                catch (Exception exc)
                {
                    LogError($"Failed to update kitchen orders associated with OrderId {order.Id}", exc);
                }
            }
        }

        /// <summary>
        /// Replaces ids on kitchen order items after orders are combined, using each detail's
        /// OriginalId to NewId pair. Items with no matching detail keep their id.
        /// </summary>
        internal void UpdateIdOnKitchenOrderItem(Order order, List<CombineOrderEntryDetail> details)
        {
            var allKitObc = GetKitchenOrdersByOrderId(order.Id);

            // When there are no kitchen orders for this order, there is nothing to remap. An empty
            // list passes through the loops without effect.
            if (allKitObc == null)
            {
                return;
            }

            foreach (var kitObc in allKitObc)
            {
                // ToDictionary throws if two items in one kitchen order share an Id. The
                // dictionary holds the same item objects, so setting Id on an entry changes the
                // item inside the kitchen order.
                var kitItems = kitObc.Items.ToDictionary(x => x.Id, x => x);

                foreach (var comb in details)
                {
                    // Lookups use the keys as they were before any change, so renames do not
                    // chain. With details A to B and B to C, the item first called A ends as B,
                    // and the one first called B ends as C.
                    if (kitItems.ContainsKey(comb.OriginalId))
                    {
                        kitItems[comb.OriginalId].Id = comb.NewId;
                    }
                }
            }
        }

        /// <summary>
        /// Notifications that subscribers can attach to, each with its own argument type.
        /// </summary>
        public event EventHandler<BreakEndedEventArgs> BreakEnded;

        public event EventHandler<BreakStartedEventArgs> BreakStarted;

        public event EventHandler<CashDrawerAssignedEventArgs> CashDrawerAssigned;

        public event EventHandler<CashDrawerMadePublicEventArgs> CashDrawerMadePublic;

        public event EventHandler<CashDrawerPaidInOutEventArgs> CashDrawerPaidInOut;

        public event EventHandler<ChangesetPublishedEventArgs> ChangesetPublished;

        public event EventHandler<CheckedOutEventArgs> CheckedOut;

        public event EventHandler<CheckoutEditedEventArgs> CheckoutEdited;

        public event EventHandler<CheckoutUndoneEventArgs> CheckoutUndone;

        public event EventHandler<ClockedInEventArgs> ClockedIn;

        public event EventHandler<ClockedOutEventArgs> ClockedOut;

        public event EventHandler<CustomerCreatedEventArgs> CustomerCreated;

        public event EventHandler<ElectronicReceiptEventArgs> ElectronicReceiptSent;

        public event EventHandler<EventProcessedEventArgs> EventProcessed;

        public event EventHandler<FutureDateOrderProcessedEventArgs> FutureDateOrderProcessed;

        public event EventHandler<FutureOrderAcceptedEventArgs> FutureOrderAccepted;

        public event EventHandler<FutureOrderCancelledEventArgs> FutureOrderCancelled;

        public event EventHandler<FutureOrderSetEventArgs> FutureOrderSet;

        public event EventHandler<ItemBumpedEventArgs> ItemBumped;

        public event EventHandler<ItemUnbumpedEventArgs> ItemUnbumped;

        public event EventHandler<KitchenOrderRecalledEventArgs> KitchenOrderRecalled;

        public event EventHandler<LoginSetEventArgs> LoginSet;

        public event EventHandler<OrderBumpedEventArgs> OrderBumped;
        public event EventHandler<OrderClosedEventArgs> OrderClosed;
        public event EventHandler<OrderReopenedEventArgs> OrderReopened;
        public event EventHandler<PartyRemovedFromWaitListEventArgs> PartyRemovedFromWaitList;
        public event EventHandler<PaymentAdjustedEventArgs> PaymentAdjusted;
        public event EventHandler<ShiftAddedEventArgs> ShiftAdded;
        public event EventHandler<ShiftDeletedEventArgs> ShiftDeleted;
        public event EventHandler<ShiftUpdatedEventArgs> ShiftUpdated;
        /// <summary>
        /// Uses plain EventArgs, so handlers receive no event details.
        /// </summary>
        public event EventHandler<EventArgs> JournalEventProcessed;
        public event EventHandler<SkimCashEventArgs> SkimCash;
    }
}
