/*
 * Applies order, printer, cash drawer, kitchen and wait-list events to the in-memory POS state.
 * Each handler casts the incoming EventBase to its concrete event type, finds the affected order
 * or entity in State, and changes it in place. Order handlers mostly finish by calling
 * RecalculateOrder and then OnOrderModified, so totals are settled before listeners are told. Some
 * handlers hand the work to separate event processor objects, passing State, Settings or this
 * processor. Many steps depend on CurrentStateVersion, so replaying an older state repeats the
 * rules of that version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering.Calculation;
using Pos.State.Persistence;
using Pos.Exceptions;
using Pos.State.Ordering;
using Pos.Settings;
using Pos.State.Validation;
using Pos.State.Processing.EventProcessors;

namespace Pos.State.Processing
{

    public partial class StateProcessor : IStateProcessor
    {
        /// <summary>
        /// Adds the event's modifiers to their parent order items. Along the way it applies
        /// substitution pricing and validation, advances the order's NextUniqueId, assigns deferred
        /// modifiers, then recalculates and notifies. A missing order throws InvalidOrderException.
        /// </summary>
        private void ProcessOrderModifiers(EventBase theEventBase)
        {
            var orderModifierEvent = (OrderModifiersEvent)theEventBase;
            var theOrder = State.Orders.GetById(orderModifierEvent.OrderId);
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            // The loop below works on this copy of the event's list, and may zero a modifier's
            // Price during the substitution step.
            var modifiersToAdd = orderModifierEvent.OrderItemModifiers.Clone();

            IEnumerable<OrderItem> orderItems = null;
            IEnumerable<OrderItemModifier> orderItemsModifiers = null;
            List<OrderItemBase> orderItemsToBeUpdated = new List<OrderItemBase>();
            #region Pull the modifiers from existing order items to prevent substitutor from pulling incorrect overridden modifiers

            if (CurrentStateVersion >= 38.0040m)
            {
                // The cast throws if a parent id resolves to an entry that is not an OrderItem.
                // Null results, meaning unknown parents, are dropped, and Distinct keeps each
                // parent item once even when several new modifiers share it.
                orderItems = modifiersToAdd
                    .Select(x => (OrderItem)theOrder.Entries.GetById(x.ParentEntryId, _currentEvent.Version))
                    .Where(x => x != null)
                    .Distinct();

                orderItemsModifiers = orderItems
                    .SelectMany(x => x.Modifiers);
            }
            else
            {
                // Before 38.0040 the new modifiers themselves are queued for deferred assignment,
                // and each parent item is added inside the loop.
                orderItemsToBeUpdated.AddRange(modifiersToAdd);
            }

            #endregion // modifier fix

            // A modifier whose parent entry is not found is skipped without error.
            foreach (var mod in modifiersToAdd)
            {
                var theItem = (OrderItem)theOrder.Entries.GetById(mod.ParentEntryId, _currentEvent.Version);
                if (theItem == null)
                {
                    continue;
                }
                // if we're loading an old state we shouldn't enforce.
                if (CurrentStateVersion >= 30.6m)
                {
                    // From 32.28 a ModifierCodeId of 0 means ModifierCode.Default. Otherwise the
                    // code comes from Settings, and an unknown id gives null, which fails the Sub
                    // check below.
                    var modifierCode = CurrentStateVersion >= 32.28m && mod.ModifierCodeId == 0
                        ? ModifierCode.Default
                        : Settings.ModifierCodes.GetById(mod.ModifierCodeId);
                    if (modifierCode?.Type == ModCodeType.Sub)
                    {
                        // For a substitution, the price moves to the item's last live modifier, by
                        // highest Id, whose code is SubstitutionOverridden, and the new modifier
                        // is priced at zero. Example: overridden modifiers with ids 4 and 7 and a
                        // new Sub at 1.50 leave modifier 7 at 1.50 and the new one at 0. With no
                        // overridden modifier, the new one is still zeroed.
                        var overriddenModifier = theItem.Modifiers.Where(i => !i.Deleted).OrderBy(i => i.Id).LastOrDefault(i =>
                        {
                            var relatedModifierCode = CurrentStateVersion >= 32.28m && i.ModifierCodeId == 0
                                ? ModifierCode.Default
                                : Settings.ModifierCodes.GetById(i.ModifierCodeId);
                            return relatedModifierCode?.Type == ModCodeType.SubstitutionOverridden;
                        });
                        if (overriddenModifier != null)
                        {
                            overriddenModifier.Price = mod.Price;
                        }
                        mod.Price = 0m;
                    }
                }

                if (CurrentStateVersion >= 33.17m)
                {
                    // A failed check throws and stops the event. Modifiers added in earlier loop
                    // iterations stay on their items.
                    var substitutionValidationResult = _modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, Settings, theItem, mod);
                    if (!substitutionValidationResult.IsValid)
                    {
                        throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
                    }
                }

                theItem.Modifiers.Add(mod);

                // NextUniqueId becomes one past this modifier's Id. For event version 5.0 and
                // later, if the modifier has nested modifiers, the highest id found among the
                // item's modifiers is used when it is larger. Example: mod.Id 12 and nested max 15
                // give 16. The value is assigned, not compared, so the last modifier processed
                // decides it.
                var maxId = mod.Id;
                if (orderModifierEvent.Version >= 5.0m && mod.Modifiers.Count > 0)
                {
                    var maxModifierId = GetModifiersMaxId(theItem.Modifiers, true);
                    if (maxModifierId > maxId)
                    {
                        maxId = maxModifierId;
                    }
                }
                theOrder.NextUniqueId = maxId + 1;
                if (CurrentStateVersion < 38.0040m)
                {
                    orderItemsToBeUpdated.Add(theItem);
                }

                // Kitchen orders are refreshed once per added modifier, using the parent item's
                // destination.
                UpdateKitchenOrderItems(orderModifierEvent, theOrder, theItem, orderModifierEvent.Created, theItem.DestinationId);
            }

            // The two LINQ queries built earlier are lazy and are enumerated here, after the loop.
            // The modifier list therefore includes the modifiers just added.
            if (CurrentStateVersion >= 38.0040m)
            {
                orderItemsToBeUpdated.AddRange(orderItems);
                orderItemsToBeUpdated.AddRange(orderItemsModifiers);
            }
            // Only for state versions from 50.0130 up to but not including 50.0160, the modifier
            // prices of every item in the order are recalculated, not just the items touched.
            if (CurrentStateVersion < 50.0160m && CurrentStateVersion >= 50.0130m)
            {
                foreach (var entry in theOrder.Entries)
                {
                    if (entry is OrderItem item)
                    {
                        item.Modifiers = ItemHelper.RecalculateModifierPrices(item.Modifiers, item.ItemId, item.DestinationId, item.OrderTime, CurrentStateVersion);
                    }
                }
            }

            // AssignDeferredModifiersToOrderItems takes the id counter by ref. Any ids it uses are
            // written back so later entries do not reuse them.
            var nextId = theOrder.NextUniqueId;

            AssignDeferredModifiersToOrderItems(orderModifierEvent.DeferredModifiersByOrderItem, orderItemsToBeUpdated, ref nextId);
            theOrder.NextUniqueId = nextId;

            RecalculateOrder(theOrder, orderModifierEvent.EmployeeId, orderModifierEvent.Created, orderModifierEvent.TerminalId, null);
            OnOrderModified(theOrder, orderModifierEvent.Created);
        }

        /// <summary>
        /// This method is a handler method for the OverrideOrderConfirmationDisplayEvent to update the OrderConfirmationDisplay terminal list
        /// </summary>
        /// <param name="eventBase"></param>
        private void ProcessOverrideOrderConfirmationDisplay(EventBase eventBase)
        {
            var overrideEvent = (OverrideOrderConfirmationDisplayEvent)eventBase;

            // The processor receives State and both terminal model lists from the event, and
            // Execute applies them.
            new UpdateOrderConfirmationDisplaysProcessor(State, overrideEvent.OrderConfirmationDisplaysClaimableTerminalModels, overrideEvent.OrderConfirmationDisplaysClaimedTerminalModels).Execute();
        }

        /// <summary>
        /// Events of this type change no state.
        /// </summary>
        [Obsolete]
        private void ProcessPaidExpoSequencingToggle(EventBase eventBase)
        {
        }

        private void ProcessPaymentAdjustmentsRemoved(EventBase theEventBase)
        {
            var evt = (PaymentAdjustmentsRemovedEvent)theEventBase;
            // The processor gets this StateProcessor and does the payment adjustment work. Kitchen
            // orders are refreshed afterwards only if the order can still be found.
            new PaymentAdjustmentsRemovedEventProcessor(evt.TerminalId, evt.EmployeeId, evt.OrderId, evt.PaymentId,
                evt.PaymentDetailId, evt.NewPaymentDetailId, evt.TillNumber, evt.Created,
                evt.TerminalTransactionNumber, State, Settings, this).Execute();
            var order = State.Orders.GetById(evt.OrderId);
            if (order != null)
            {
                UpdateKitchenOrders(order);
            }

        }

        private void ProcessPrinterRerouted(EventBase eventBase)
        {
            var theEvent = (ReroutePrinterEvent)eventBase;
            // Only the reroute target is stored on the printer's state entry. The printer itself
            // is not changed.
            State.GetPrinterState(theEvent.PrinterId).ReroutePrinterId = theEvent.ReroutePrinterId;
        }

        private void ProcessPrintOrder(EventBase eventBase)
        {
            var theEvent = (PrintOrderEvent)eventBase;
            var theOrder = State.Orders.GetById(theEvent.OrderId);
            // From 33.09, printing a closed order also counts as a receipt print. PrintCount goes
            // up for every print.
            if (CurrentStateVersion >= 33.09m && theEvent.IsClosedOrder)
            {
                theOrder.ReceiptPrintCount++;
            }
            theOrder.PrintCount++;
            OnOrderModified(theOrder, theEvent.Created);
        }

        /// <summary>
        /// Reassigns an open cash drawer to the specified new employee.
        /// </summary>
        /// <param name="theEventBase">The ReassignCashDrawerEvent containing the user and cash drawer information.</param>
        private void ProcessReassignCashDrawer(EventBase theEventBase)
        {
            var theEvent = (ReassignCashDrawerEvent)theEventBase;
            // The factory-built processor carries the drawer, both employee ids and the till
            // number, and Execute performs the reassignment.
            _eventProcessorFactory.CreateReassignCashDrawerEventProcessor(
                theEvent.CashDrawerId,
                theEvent.OriginalEmployeeId,
                theEvent.NewEmployeeId,
                theEvent.TillNumber)
                .Execute();
        }

        private void ProcessRecallKitchenOrder(EventBase theEventBase)
        {
            var recallKitchenOrderEvent = (RecallKitchenOrderEvent)theEventBase;
            var eventProcessor = _eventProcessorFactory.CreateRecallKitchenOrderEventProcessor(recallKitchenOrderEvent,
                LoggerFactory);

            // Execute runs first, so each collected event arg is raised as KitchenOrderRecalled
            // only after the recall has been applied to state.
            eventProcessor.Execute();

            foreach (var eventArgs in eventProcessor.EventArgsList)
            {
                RaiseStateProcessorEvent(KitchenOrderRecalled, eventArgs);
            }
        }

        private void ProcessReleaseItems(EventBase theEventBase)
        {
            var evt = (ReleaseItemsEvent)theEventBase;
            var theOrder = State.Orders.GetById(evt.OrderId);
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            // Unknown ids are skipped. Each found item leaves the held state, is marked released,
            // has HoldTime reset to DateTime.MinValue, and is then queued to the kitchen.
            foreach (var orderItemId in evt.OrderItemIds)
            {
                // The lookup passes the fixed version 50.0160m instead of the current event's
                // version.
                var item = (OrderItem)theOrder.Entries.GetById(orderItemId, 50.0160m);
                if (item == null)
                {
                    continue;
                }
                item.Held = false;
                item.Released = true;
                item.HoldTime = DateTime.MinValue;

                AddItemToKitchenQueue(evt, evt.Created, theOrder, item);
            }
            OnOrderModified(theOrder, evt.Created);
        }

        #region Remove

        /// <summary>
        /// Removes order-level discounts and the item-level discounts linked to them, then
        /// recalculates. A missing order throws InvalidOrderException.
        /// </summary>
        private void ProcessRemoveDiscounts(EventBase theEventBase)
        {
            var theEvent = (RemoveDiscountsEvent)theEventBase;

            var theOrder = State.Orders.GetById(theEvent.OrderId);
            // Created once outside both loops and never cleared. It collects item discount ids
            // across every discount id and every item, so each item has all ids gathered so far
            // removed from it.
            var orderItemDiscountIdsToRemove = new IdList();
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            foreach (var id in theEvent.DiscountIds)
            {
                var orderDiscount = theOrder.Discounts.GetById(id);
                if (orderDiscount != null)
                {
                    // if the discount has a mktg campaign
                    var discount = Settings.Discounts.GetById(orderDiscount.DiscountId);
                    // A discount tied to a marketing campaign drops one occurrence of that
                    // campaign id from the order. Two discounts sharing a campaign each drop one
                    // occurrence.
                    if (discount != null && discount.MarketingCampaignId != 0)
                    {
                        theOrder.MarketingCampaignIds.RemoveFirst(i => i == discount.MarketingCampaignId);
                    }
                }
                // This removal runs even when the id matched no order discount.
                theOrder.Discounts.Remove(id);
                foreach (var item in theOrder.Entries.Items)
                {
                    foreach (var orderItemDiscount in item.Discounts)
                    {
                        if (orderItemDiscount.OrderDiscountId == id)
                        {
                            orderItemDiscountIdsToRemove.Add(orderItemDiscount.Id);
                        }
                    }
                    foreach (var orderItemDiscountId in orderItemDiscountIdsToRemove)
                    {
                        item.Discounts.Remove(orderItemDiscountId);
                    }
                }
            }

            RecalculateOrder(theOrder, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, null);
            OnOrderModified(theOrder, theEvent.Created);
        }

        /// <summary>
        /// Removes order-level donations and their linked item donations, then recalculates. The
        /// list of ids to remove works the same way as in ProcessRemoveDiscounts.
        /// </summary>
        private void ProcessRemoveDonations(EventBase theEventBase)
        {
            var theEvent = (RemoveDonationsEvent)theEventBase;

            var theOrder = State.Orders.GetById(theEvent.OrderId);
            // Like the discount list, this grows across every donation id and item and is never
            // cleared.
            var orderItemDonationIdsToRemove = new IdList();
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            foreach (var id in theEvent.DonationIds)
            {
                theOrder.Donations.Remove(id);
                foreach (var item in theOrder.Entries.Items)
                {
                    foreach (var orderItemDonation in item.Donations)
                    {
                        if (orderItemDonation.OrderDonationId == id)
                        {
                            orderItemDonationIdsToRemove.Add(orderItemDonation.Id);
                        }
                    }
                    foreach (var orderItemDonationId in orderItemDonationIdsToRemove)
                    {
                        item.Donations.Remove(orderItemDonationId);
                    }
                }
            }

            RecalculateOrder(theOrder, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, null);
            OnOrderModified(theOrder, theEvent.Created);
        }

        /// <summary>
        /// The ProcessRemoveItems method removes the given items from the order State.
        /// The order items are marked as deleted, but not removed entirely
        /// </summary>
        /// <param name="theEventBase">The event for removing an item from the state</param>
        private void ProcessRemoveItems(EventBase theEventBase)
        {
            var theEvent = (RemoveItemsEvent)theEventBase;

            var theOrder = State.Orders.GetById(theEvent.OrderId);
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }
            var orderItemsToUpdate = new IdList();

            // First pass: works out the composite relatives that must go with each requested item.
            // Entries that are not OrderItems, including unknown ids, add nothing here.
            foreach (var orderItemId in theEvent.OrderItemIds)// first loop through all order items to be removed
            {
                var compositeComponentId = 0;
                var compositeOrderItemId = 0;
                var item = theOrder.Entries.GetById(orderItemId, _currentEvent.Version);

                if (!(item is OrderItem))
                {
                    continue;
                }

                compositeOrderItemId = (item as OrderItem).CompositeOrderItemId;
                compositeComponentId = (item as OrderItem).CompositeComponentId;

                // Removing a component also removes its composite parent, but only when no other
                // live, uncleared item fills the same component slot in that composite. Example:
                // removing component 11 in slot 3 of composite 10, with no other item in slot 3,
                // adds 10.
                if (compositeOrderItemId != 0)//in composite try to remove non ingred items 
                {
                    if (!orderItemsToUpdate.Contains(compositeOrderItemId))
                    {
                        var master = theOrder.Entries.OfType<OrderItem>().Any(i => i.Id != item.Id &&
                                                                                    i.CompositeComponentId == compositeComponentId &&
                                                                                    i.CompositeOrderItemId == compositeOrderItemId &&
                                                                                    !i.Deleted && !i.Cleared);
                        if (master == false)
                        {
                            orderItemsToUpdate.Add(compositeOrderItemId);
                        }
                    }
                }
                else//remove components
                {
                    // Removing a composite parent, or a plain item, adds every order item that
                    // points to it as its composite parent. Example: removing master 10 with
                    // components 11 and 12 adds 11 and 12.
                    foreach (OrderItem child in theOrder.Entries.OfType<OrderItem>())
                    {
                        if ((child.CompositeOrderItemId == ((item as OrderItem).Id) && (orderItemsToUpdate.Contains(child.Id) == false)))
                        {
                            orderItemsToUpdate.Add(child.Id);
                        }
                    }
                }
            }

            // The requested ids come first, followed by any relatives found above, with no
            // duplicates.
            var orderItemIds = new IdList(theEvent.OrderItemIds);
            foreach (int orderItemId in orderItemsToUpdate)
            {
                if (!orderItemIds.Contains(orderItemId))
                {
                    orderItemIds.Add(orderItemId);
                }
            }

            // Second pass: flags every collected entry as deleted rather than taking it out of
            // Entries. From state version 50.0100, ids with no entry are skipped.
            foreach (var orderItemId in orderItemIds) // second loop through all order items to be removed
            {
                var item = theOrder.Entries.GetById(orderItemId, _currentEvent.Version);

                if (CurrentStateVersion >= 50.0100m && item == null)
                {
                    continue;
                }

                switch (item.Type)
                {
                    case OrderEntryType.Item:
                        var orderItem = (OrderItem)item;
                        orderItem.Deleted = true;
                        // Because && binds tighter than ||, Held is cleared for versions from
                        // 38.1090 up to 39.0, and for 39.0560 and later.
                        if(CurrentStateVersion >= 38.1090m && CurrentStateVersion < 39.0000m || CurrentStateVersion >= 39.0560m)
                        {
                            orderItem.Held = false;
                        }

                        // Units sold for the catalog item drop by one for each removed order item.
                        var theItemState = State.GetItemState(orderItem.ItemId);
                        if (theItemState != null)
                        {
                            theItemState.QuantitySold -= 1;
                        }

                        // Promotion and kitchen queue cleanup happen only for regular items. Gift
                        // cards are only flagged, and other entry types get only the Deleted flag
                        // below.
                        RemovePromotionsForOrderItem(theOrder, orderItem);
                        RemoveItemFromKitchenQueues(theOrder, orderItem);
                        break;
                    case OrderEntryType.GiftCardItem:
                        var orderGiftCard = (OrderGiftCard)item;
                        orderGiftCard.Deleted = true;
                        break;
                }

                item.Deleted = true;
            }

            // Third pass: detaches live items whose composite parent is missing or deleted.
            // Example: if component 11's removal pulled in composite 10, surviving component 12
            // ends up here and stands alone at its own price.
            foreach (var orderItem in theOrder.Entries.OfType<OrderItem>())
            {
                if (!orderItem.Deleted && orderItem.CompositeOrderItemId != 0)//item was a master or subitem in a composite
                {
                    var ocupd = theOrder.Entries.GetById(orderItem.CompositeOrderItemId, _currentEvent.Version);
                    if (ocupd == null || ocupd.Deleted)//update composite item price and clear composite data to break the relationship
                    {
                        // For event version 3.10 and later the price comes from
                        // ItemPriceCalculator, using the event time and the order's destination.
                        // Earlier events use the flat catalog price from Settings.
                        if (theEvent.Version >= 3.10m)
                        {
                            orderItem.Price = ItemPriceCalculator.GetPrice(orderItem.ItemId,
                                                theEvent.Created,
                                                theOrder.DestinationId,
                                                CurrentStateVersion);
                        }
                        else
                        {
                            orderItem.Price = Settings.Items[orderItem.ItemId].Price;
                        }

                        orderItem.CompositeOrderItemId = 0;

                        // The component slot is cleared only for event version 3.03 and later.
                        // Older events keep it even though the parent link is gone.
                        if (theEvent.Version >= 3.03m)
                        {
                            orderItem.CompositeComponentId = 0;
                        }
                    }
                }
            }

            ApplyOrderItemAdditionalDataChanges(theOrder, theEvent.OrderItemAdditionalDataChanges, CurrentStateVersion);

            // The auto number and recalculation run after all three passes, so they see the final
            // deleted and detached flags.
            CalculateAndUpdateAutoNumber(theOrder);
            RecalculateOrder(theOrder, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, null);
            OnOrderModified(theOrder, theEvent.Created);
        }

        /// <summary>
        /// Removes modifiers in two stages. Removals are first tried on copies of the parent
        /// entries and validated, and only then applied to the real order. A null modifier list or
        /// a missing order throws before anything changes.
        /// </summary>
        private void ProcessRemoveModifiers(EventBase eventBase)
        {
            var theEvent = (RemoveModifiersEvent)eventBase;
            if (theEvent.OrderItemModifiers == null)
            {
                throw new InvalidOrderItemModifierException();
            }

            var modifiersToRemove = theEvent.OrderItemModifiers.Clone();
            Order theOrder = State.Orders.GetById(theEvent.OrderId)
                             ?? throw new InvalidOrderException();

            List<OrderItemBase> itemsToUpdateModifiers = new List<OrderItemBase>();
           // 1st pass validation
            foreach (OrderItemModifier orderItemModifier in modifiersToRemove)
            {
                // Let's find the parent and remove it.
                OrderItemBase parentItem;
                // Removals from the same parent pile up on a single copy, so validation sees the
                // parent with all of this event's removals applied together.
                if (itemsToUpdateModifiers.Any(x => x.Id == orderItemModifier.ParentEntryId))
                {
                    parentItem = itemsToUpdateModifiers.First(x => x.Id == orderItemModifier.ParentEntryId);
                }
                else
                {
                    parentItem = (OrderItemBase)theOrder.GetOrderEntryById(orderItemModifier.ParentEntryId, _currentEvent.Version)
                                 ?? throw new InvalidOrderItemException();

                    // clone it to avoid propagating of changes to the original instance
                    parentItem = parentItem.Clone();
                    itemsToUpdateModifiers.Add(parentItem);
                }
                parentItem.Modifiers.Remove(orderItemModifier);
            }

            // 2nd pass validation
            foreach (var item in itemsToUpdateModifiers)
            {
               
                // Each copy's remaining modifiers are checked as a whole. Any failure throws
                // before the real order has been touched.
                if (!_modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, Settings, item.Modifiers).IsValid)
                {
                    throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
                }

            }



            List<OrderItemBase> deferredModifiersItems = new List<OrderItemBase>();
            foreach (OrderItemModifier orderItemModifier in modifiersToRemove)
            {
                // Second pass against the real entries. A parent that cannot be found throws, even
                // if earlier modifiers were already removed in this loop.
                OrderItemBase parentItem = (OrderItemBase)theOrder.GetOrderEntryById(orderItemModifier.ParentEntryId, _currentEvent.Version)
                                           ?? throw new InvalidOrderItemException();

                // A snapshot taken before the removal, so the promotion cleanup can compare the
                // old and new modifier lists.
                var masterParent = parentItem.Modifiers.Clone();

                OrderItem itemToUse = null;
                // The parent may be an item or a modifier that holds nested modifiers. In the
                // second case the owning order item is looked up.
                if (parentItem is OrderItem)
                {
                    itemToUse = (OrderItem)parentItem;
                }
                else if (parentItem is OrderItemModifier)
                {
                    itemToUse = theOrder.GetParentOrderItem((OrderItemModifier)parentItem, CurrentStateVersion);
                }

                if (itemToUse == null)
                {
                    throw new InvalidOrderItemException();
                }

                // Modifiers cannot be removed from an item already sent to the kitchen unless that
                // item is being edited.
                if (itemToUse.Sent && !itemToUse.IsEditing)
                {
                    throw new CantRemoveModifiersForSentOrderException();
                }
                

                parentItem.Modifiers.Remove(orderItemModifier);

                RemovePromotionsForOrderItemModifiers(theOrder, masterParent, parentItem.Modifiers);
                // From 40.0060 each parent is collected once and deferred modifiers are assigned
                // once after the loop. Earlier versions assign them inside the loop for this
                // parent and its remaining modifiers only, replacing the list each time.
                if (CurrentStateVersion >= 40.0060m)
                {
                    if (!deferredModifiersItems.Contains(parentItem))
                    {
                        deferredModifiersItems.Add(parentItem);
                    }
                }
                else
                {
                    deferredModifiersItems = new List<OrderItemBase> { parentItem };
                    deferredModifiersItems.AddRange(parentItem.Modifiers);
                    var nextId = theOrder.NextUniqueId;
                    AssignDeferredModifiersToOrderItems(theEvent.DeferredModifiersByOrderItem, deferredModifiersItems, ref nextId);
                    theOrder.NextUniqueId = nextId;
                }

                // Kitchen orders are refreshed against the owning order item, once per removed
                // modifier.
                UpdateKitchenOrderItems(theEvent, theOrder, itemToUse, theEvent.Created, itemToUse.DestinationId);

            }

            // From 40.0060 the modifier prices of every item in the order are recalculated before
            // deferred modifiers are assigned.
            if (CurrentStateVersion >= 40.0060m)
            {
                foreach (var entry in theOrder.Entries)
                {
                    if (entry is OrderItem orderItem)
                    {
                        orderItem.Modifiers = ItemHelper.RecalculateModifierPrices(orderItem.Modifiers, orderItem.ItemId, orderItem.DestinationId, orderItem.OrderTime, CurrentStateVersion);
                    }
                }
            }

            if (CurrentStateVersion >= 40.0060m)
            {
                var nextId = theOrder.NextUniqueId;
                AssignDeferredModifiersToOrderItems(theEvent.DeferredModifiersByOrderItem, deferredModifiersItems, ref nextId);
                theOrder.NextUniqueId = nextId;
            }

            RecalculateOrder(theOrder, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, null);
            OnOrderModified(theOrder, theEvent.Created);
        }


        private void ProcessRemoveOrderDeposits(EventBase eventBase)
        {
            var theEvent = (RemoveOrderDepositsEvent)eventBase;
            // The processor does the deposit removal. Kitchen orders are refreshed only if the
            // order can still be found afterwards.
            new RemoveOrderDepositsEventProcessor(theEvent.TerminalId,
                theEvent.EmployeeId,
                theEvent.OrderId,
                theEvent.Order,
                theEvent.Entries,
                theEvent.BusinessDate,
                theEvent.Created,
                State,
                Settings,
                this).Execute();
            var order = State.Orders.GetById(theEvent.OrderId);
            if (order != null)
            {
                UpdateKitchenOrders(order);
            }
        }

        private void ProcessRemovePartyFromWaitList(EventBase theEventBase)
        {
            var theEvent = (RemovePartyFromWaitListEvent)theEventBase;
            // A missing wait-list entry or party throws before anything changes.
            var waitListEntry = State.WaitList.GetById(theEvent.EntryId);
            if (waitListEntry == null)
            {
                throw new InvalidWaitListEntryException();
            }

            var party = State.Parties.GetById(waitListEntry.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }

            // The party's link is cleared and PartyRemovedFromWaitList is raised only when Remove
            // reports success. Otherwise nothing further happens.
            if (State.WaitList.Remove(theEvent.EntryId))
            {
                party.WaitListEntryId = System.Guid.Empty;
                var eventArguments = new PartyRemovedFromWaitListEventArgs(State.BusinessDate, party, theEvent.Created);
                RaiseStateProcessorEvent(PartyRemovedFromWaitList, eventArguments);
            }
        }

        #endregion // Remove
    }
}
