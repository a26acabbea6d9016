/*
 * Applies order, party and schedule events to the in-memory point-of-sale state. Each handler
 * casts the generic event to its concrete type, looks up the order, party or scheduled item in
 * State and changes it in place. Most order handlers then call RecalculateOrder and then
 * OnOrderModified. Many branches compare CurrentStateVersion or the event version against decimal
 * thresholds, so an event replayed against an older state follows that version's rules. The repeat
 * and replace handlers take new ids from the order's NextUniqueId counter, passing it by ref
 * through every clone call so each new modifier and child takes the next number in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.DataStructures;
using Pos.Exceptions;
using Pos.Globalization;
using Pos.Ordering;
using Pos.Security;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Partying;
using Pos.State.TillManagement;
using Pos.State.Validation;

namespace Pos.State.Processing
{
    public partial class StateProcessor
    {
        #region Remove/Apply Payments
        /// <summary>
        /// Hands payment removal to RemovePaymentsEventProcessor and then refreshes the kitchen
        /// orders for the order.
        /// </summary>
        private void ProcessRemovePayments(EventBase eventBase)
        {
            var theEvent = (RemovePaymentsEvent)eventBase;

            var order = State.Orders.GetById(theEvent.OrderId);

            int terminalId = theEvent.TerminalId;
            int employeeId = theEvent.EmployeeId;
            // The decimal constructor's last argument is the scale, so this threshold is 49.0190.
            // Below it, or when end of day is not running, the event's own terminal and employee
            // are used.
            if (State.CurrentStateVersion >= new decimal(490190, 0, 0, false, 4) && State.EndOfDayRunning)
            {
                // The employee currently logged into would not have the authority to remove this payment or fully open this order.
                // Use the employee id and terminal id of the owner of this order instead if EOD is happening.
                terminalId = order.TerminalId;
                employeeId = order.OwnerId;
            }

            // Execute runs after the ids are chosen, so in the end-of-day branch the processor
            // receives the order owner's terminal and employee.
            new RemovePaymentsEventProcessor(terminalId,
                                              employeeId,
                                              theEvent.OrderId,
                                              theEvent.Payments,
                                              theEvent.Created,
                                              State,
                                              Settings,
                                              this).Execute();

            // Kitchen orders are refreshed only when the lookup found the order.
            if (order != null)
            {
                UpdateKitchenOrders(order);
            }
        }
        #endregion
        #region Remove Promotions and Surcharges
        /// <summary>
        /// Removes order promotions by id, records each removed promotion's marketing campaign on
        /// the order, strips the linked item promotions from the order's items, then recalculates.
        /// </summary>
        private void ProcessRemovePromotions(EventBase theEventBase)
        {
            var eventData = (RemovePromotionsEvent)theEventBase;

            var theOrder = State.Orders.GetById(eventData.OrderId);
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            var itemsToBeRemoved = new IdList();

            // Remove and the item scan run for every id in the event, whether or not the promotion
            // was found. Only the campaign capture depends on finding it.
            foreach (var id in eventData.OrderPromotionIds)
            {
                var orderPromotion = theOrder.Promotions.GetById(id);
                if (orderPromotion != null)
                {
                    var promotion = Settings.Promotions.GetById(orderPromotion.PromotionId);

                    // A campaign id of zero counts as no campaign, so nothing is recorded. A
                    // promotion missing from Settings is also skipped.
                    if (promotion != null && promotion.MarketingCampaignId != 0)
                    {
                        theOrder.MarketingCampaignIds.Add(promotion.MarketingCampaignId);
                    }
                }

                theOrder.Promotions.Remove(id);

                // An item promotion belongs to an order promotion through OrderPromotionId. The
                // item promotion's own Id is what gets collected and removed.
                foreach (var item in theOrder.Entries.Items)
                {
                    foreach (var promo in item.Promotions)
                    {
                        if (promo.OrderPromotionId == id)
                        {
                            itemsToBeRemoved.Add(promo.Id);
                        }
                    }

                    // itemsToBeRemoved is created once before the outer loop, so each item is
                    // asked to remove every id collected so far, across earlier items and earlier
                    // promotion ids.
                    foreach (var value in itemsToBeRemoved)
                    {
                        item.Promotions.Remove(value);
                    }
                }
            }

            // Recalculation runs once, after all removals, so the new totals exist before
            // OnOrderModified is raised.
            RecalculateOrder(theOrder, eventData.EmployeeId, eventData.Created, eventData.TerminalId);

            OnOrderModified(theOrder, eventData.Created);
        }

        /// <summary>
        /// Removes surcharges by id. System-applied ones stay on the order as zeroed entries
        /// flagged Deleted, while others are removed from the collection. The order is then
        /// recalculated.
        /// </summary>
        private void ProcessRemoveSurcharges(EventBase theEventBase)
        {
            var eventData = (RemoveSurchargesEvent)theEventBase;

            var theOrder = State.Orders.GetById(eventData.OrderId);
            if (theOrder == null)
            {
                throw new InvalidOrderException();
            }

            foreach (var id in eventData.OrderSurchargeIds)
            {
                var orderSurcharge = theOrder.Surcharges.GetById(id);
                if (orderSurcharge.IsSystemApplied)
                {
                    // new decimal(0, 0, 0, false, 1) is zero with one decimal place, that is 0.0.
                    orderSurcharge.Amount = new decimal(0, 0, 0, false, 1);
                    orderSurcharge.Deleted = true;
                }
                else
                {
                    theOrder.Surcharges.Remove(id);
                }
            }

            RecalculateOrder(theOrder, eventData.EmployeeId, eventData.Created, eventData.TerminalId);

            OnOrderModified(theOrder, eventData.Created);
        }
        #endregion

        #region Reopen Order
        /// <summary>
        /// Marks the order open and reopened. A closed party is reopened onto the event's table or
        /// as a tab. The handler then finalizes the prior change, cancels any future-dated schedule
        /// and raises OrderReopened.
        /// </summary>
        private void ProcessReopenOrder(EventBase theEventBase)
        {
            var eventData = (ReopenOrderEvent)theEventBase;

            var order = State.Orders.GetById(eventData.OrderId);
            // An unknown order throws before anything is changed.
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            order.Closed = false;
            order.Reopened = true;

            var party = State.Parties.GetById(order.PartyId);
            // Party changes happen only when the party exists and is closed. An open party is left
            // as it is.
            if (party != null && party.Closed)
            {
                party.Closed = false;
                party.TableId = eventData.TableId;
                // The threshold is 20.0 at scale 1. Only states older than this hand party
                // ownership to the reopening employee.
                if (CurrentStateVersion < new decimal(200, 0, 0, false, 1))
                {
                    party.OwnerEmployeeId = eventData.EmployeeId;
                }

                // From 39.0730 the reopen is refused when the order's self-banking till is already
                // checked out. Older states instead clear FromEmployeeId and set ToEmployeeId to
                // the reopening employee.
                if (CurrentStateVersion >= new decimal(390730, 0, 0, false, 4))
                {
                    if (TillHelper.IsSelfBankingTillCheckedOut(State, order.TillNumber))
                    {
                        throw new StateValidationException(StateValidationErrorCode.TillNotUsableAfterCheckout);
                    }
                }
                else
                {
                    party.FromEmployeeId = 0;
                    party.ToEmployeeId = eventData.EmployeeId;
                }

                // A tab needs no table. Otherwise the party claims its table's state. It throws if
                // another party is seated there, and changes nothing if no table state exists or
                // the table already points at this party.
                if (eventData.MakeTab)
                {
                    party.IsTab = true;
                }
                else
                {
                    var torageTable = State.GetTableState(party.TableId);
                    if (torageTable != null)
                    {
                        if (torageTable.PartyId != party.Id)
                        {
                            if (torageTable.IsSeated)
                            {
                                throw new TableAlreadySeatedException();
                            }
                            else
                            {
                                torageTable.PartyId = party.Id;
                                torageTable.Status = TableStatus.Seated;
                            }
                        }
                    }
                }
            }

            // Runs for every reopen, whether or not a party was touched.
            FinalizePriorChange(order, true);

            var futureOrder = order.FutureOrder;
            if (futureOrder != null)
            {
                // Only future orders with FutureDate set are cancelled. Any other future order
                // keeps its status.
                if (futureOrder.FutureDate)
                {
                    futureOrder.FutureDateStatus = FutureDateOrderStatus.Cancelled;
                }
            }

            OnOrderModified(order, eventData.Created);

            // The args pass the event's WasLoyaltyProcessed flag to OrderReopened listeners along
            // with the order and the event time.
            var orderReopenedEventArgs = new OrderReopenedEventArgs(order, eventData.Created, eventData.WasLoyaltyProcessed);
            RaiseStateProcessorEvent(OrderReopened, orderReopenedEventArgs);
        }
        #endregion

        #region Repeat Combos
        /// <summary>
        /// For each combo in the event, copies every listed original item as a new item with the id
        /// the event supplies. It also copies the combo's order promotion under the event's new
        /// promotion id, linked only to those new items.
        /// </summary>
        private void ProcessRepeatCombos(EventBase theEventBase)
        {
            var theEvent = (RepeatCombosEvent)theEventBase;

            var theOrder = State.Orders.GetById(theEvent.OrderId);

            if (theOrder != null)
            {
                // The order could have already been processed and have just one item repeated so check the order version.
                int orderNextUniqueId = GetOrderNextUniqueId(theEvent);

                foreach (var combo in theEvent.Details)
                {
                    var repeatedItems = new IdList();

                    // Repeat the combo parent. Since the combo parent doesn't have a next unique id to work with, we use the next
                    // available id off the order and set the modifiers accordingly.
                    foreach (var repeatComboInfo in combo.RepeatCombosItemDetails)
                    {
                        // The lookup uses the current event's version, excludes deleted entries
                        // and casts the entry to OrderItem.
                        var originalOrderItem = (OrderItem)theOrder.Entries.GetById(repeatComboInfo.OriginalOrderItemId,
                                                                                      _currentEvent.Version,
                                                                                      includeDeleted: false);

                        // Each copy has quantity 1, takes OriginalPrice as its price and the
                        // event's Created time as its order time. Modifiers and deferred modifiers
                        // are cloned with fresh ids from orderNextUniqueId.
                        var repeatedOrderItem = new OrderItem(repeatComboInfo.RepeatedOrderItemId,
                                                                      theEvent.OrderId,
                                                                      itemId: originalOrderItem.ItemId,
                                                                      quantity: 1,
                                                                      price: originalOrderItem.OriginalPrice,
                                                                      printerGroupId: originalOrderItem.PrinterGroupId,
                                                                      description: originalOrderItem.Description,
                                                                      note: originalOrderItem.Note,
                                                                      person: originalOrderItem.Person,
                                                                      orderTime: theEvent.Created,
                                                                      dayPartId: originalOrderItem.DayPartId,
                                                                      revenueCenterId: originalOrderItem.RevenueCenterId,
                                                                      destinationId: originalOrderItem.DestinationId,
                                                                      sortPriority: originalOrderItem.SortPriority,
                                                                      cardNumber: originalOrderItem.CardNumber,
                                                                      modifiers: CloneOrderItemModifiers(originalOrderItem.Modifiers, ref orderNextUniqueId),
                                                                      deferredModifiers: originalOrderItem.DeferredModifiers.Clone(ref orderNextUniqueId),
                                                                      nonRevenueItem: originalOrderItem.NonRevenueItem);

                        theOrder.Entries.AddItem(repeatedOrderItem);

                        // QuantitySold rises by one for each repeated item that has item state.
                        // Items without state are skipped.
                        var itemState = State.GetItemState(repeatedOrderItem.ItemId);

                        if (itemState != null)
                        {
                            itemState.QuantitySold += 1;
                        }

                        repeatedItems.Add(repeatComboInfo.RepeatedOrderItemId);
                        // Each repeated item is queued to the kitchen as soon as it is added,
                        // before the promotion is built.
                        AddItemToKitchenQueue(theEvent, theEvent.Created, theOrder, repeatedOrderItem);
                    }

                    var sourceOrderPromotion = theOrder.Promotions.GetById(combo.OriginalOrderPromotionId);

                    // The copy takes amount, priority, employees and customer from the source
                    // promotion. It is marked not system-applied, covers only the items repeated
                    // for this combo and has no required items.
                    var repeatedOrderPromotion = new OrderPromotion
                    {
                        Amount = sourceOrderPromotion.Amount,
                        ApproverEmployeeId = sourceOrderPromotion.ApproverEmployeeId,
                        CustomerId = sourceOrderPromotion.CustomerId,
                        CreatedTime = theEvent.Created,
                        Deleted = sourceOrderPromotion.Deleted,
                        EmployeeId = sourceOrderPromotion.EmployeeId,
                        Id = combo.RepeatedOrderPromotionId,
                        IsSystemApplied = false,
                        Name = sourceOrderPromotion.Name,
                        OrderId = theOrder.Id,
                        OrderItemIds = repeatedItems,
                        Priority = sourceOrderPromotion.Priority,
                        PromotionId = sourceOrderPromotion.PromotionId,
                        RequiredOrderItemIds = new IdList()
                    };

                    theOrder.Promotions.Add(repeatedOrderPromotion);
                }

                // Updated the order next unique id in case there were item promotions, kds identifiers or custom modifier identifiers created above.
                theOrder.NextUniqueId = orderNextUniqueId;
                // Recalculation runs only when the order was found.
                RecalculateOrder(theOrder, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
            }

            OnOrderModified(theOrder, theEvent.Created);
        }
        #endregion

        #region Repeat Items
        /// <summary>
        /// Repeats each listed item as a new item with quantity 1. For a composite item it also
        /// recreates each original child under the new parent. All new ids come from one running
        /// counter that is saved back to the order.
        /// </summary>
        private void ProcessRepeatItems(EventBase theEventBase)
        {
            // Create order item duplicates
            var theEvent = (RepeatItemsEvent)theEventBase;
            var order = State.Orders.GetById(theEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // Children are the active items with a non-zero CompositeOrderItemId. ToList takes
            // them once, before any repeat, so children added by this handler are never matched as
            // originals.
            var orderComponents = order.GetActiveItems().Where(i => i.CompositeOrderItemId != 0).ToList();

            // The order could have already been processed and have just one item repeated so check the order version.
            var nextUniqueId = GetOrderNextUniqueId(theEvent);

            foreach (var repeatItemDetail in theEvent.RepeatItemDetails)
            {
                var originalOrderItem = (OrderItem)order.Entries.GetById(repeatItemDetail.OriginalOrderItemId, CurrentStateVersion, includeDeleted: false);
                OrderItemModifiers clonedModifiers;

                // In 40.0140 up to 41.0000, 41.0110 up to 42.0000, and from 42.0020 on, the new
                // item id is passed into the modifier clone. Other versions clone without it.
                // Replay depends on these ranges staying exact.
                if ((CurrentStateVersion >= new decimal(400140, 0, 0, false, 4) && CurrentStateVersion < new decimal(410000, 0, 0, false, 4)) ||
                    (CurrentStateVersion >= new decimal(410110, 0, 0, false, 4) && CurrentStateVersion < new decimal(420000, 0, 0, false, 4)) ||
                    CurrentStateVersion >= new decimal(420020, 0, 0, false, 4))
                {
                    clonedModifiers = CloneOrderItemModifiers(originalOrderItem.Modifiers, ref nextUniqueId, repeatItemDetail.RepeatedOrderItemId);
                }
                else
                {
                    clonedModifiers = CloneOrderItemModifiers(originalOrderItem.Modifiers, ref nextUniqueId);
                }

                var repeatedOrderItem = new OrderItem(repeatItemDetail.RepeatedOrderItemId,
                                                              theEvent.OrderId,
                                                              itemId: originalOrderItem.ItemId,
                                                              quantity: 1,
                                                              price: originalOrderItem.OriginalPrice,
                                                              printerGroupId: originalOrderItem.PrinterGroupId,
                                                              description: originalOrderItem.Description,
                                                              note: originalOrderItem.Note,
                                                              person: originalOrderItem.Person,
                                                              orderTime: theEvent.Created,
                                                              dayPartId: originalOrderItem.DayPartId,
                                                              revenueCenterId: originalOrderItem.RevenueCenterId,
                                                              destinationId: originalOrderItem.DestinationId,
                                                              sortPriority: originalOrderItem.SortPriority,
                                                              cardNumber: originalOrderItem.CardNumber,
                                                              modifiers: clonedModifiers,
                                                              deferredModifiers: originalOrderItem.DeferredModifiers.Clone(ref nextUniqueId),
                                                              nonRevenueItem: originalOrderItem.NonRevenueItem)
                                                              {
                                                                  // DestinationId is set again after construction.
                                                                  // Held and Units are copied only here, not through
                                                                  // the constructor.
                                                                  DestinationId = originalOrderItem.DestinationId,
                                                                  Held = originalOrderItem.Held,
                                                                  Units = originalOrderItem.Units,
                                                              };

                order.Entries.AddItem(repeatedOrderItem);

                // The same Settings lookup decides whether QuantitySold is raised and whether the
                // composite branch below runs.
                var orderedItem = Settings.Items.GetById(repeatedOrderItem.ItemId);
                if (orderedItem != null)
                {
                    State.GetItemState(repeatedOrderItem.ItemId).QuantitySold += 1;
                }

                AddItemToKitchenQueue(theEvent, theEvent.Created, order, repeatedOrderItem);

                // Children are recreated only for composite items and only from state version 30.0
                // (scale 1).
                if (orderedItem != null && orderedItem.ItemType == ItemType.Composite && CurrentStateVersion >= new decimal(300, 0, 0, false, 1))
                {
                    // The order could have already been processed so check the order version so that we can be sure to generate
                    // the same deferred identifiers for the child item.
                    int i = 1;
                    foreach (var component in orderedItem.Components)
                    {
                        // The original child is found by its parent id and component id. A
                        // component with no original child is skipped.
                        var originalOrderComponent = orderComponents.FirstOrDefault(c => c.CompositeOrderItemId == originalOrderItem.Id && c.CompositeComponentId == component.Id);
                        if (originalOrderComponent == null)
                        {
                            continue;
                        }

                        // From 30.2, and from 25.0 up to 30.0, the child id is drawn from the
                        // shared counter. Otherwise it is the new parent id plus 1, 2, 3 for
                        // successive matched components. Because skipped components continue
                        // before i changes, a parent 50 with two matched children gets 51 and 52
                        // on the legacy path.
                        int orderItemId;
                        // Previously hardcoded to use the event modifier id plus some increment. Changed to fix a bug that was causing components to share the same ids.
                        if (CurrentStateVersion >= new decimal(302, 0, 0, false, 1) || ((CurrentStateVersion >= new decimal(250, 0, 0, false, 1) && CurrentStateVersion < new decimal(300, 0, 0, false, 1))))
                        {
                            orderItemId = nextUniqueId++; // The child item id is being generated.
                        }
                        else
                        {
                            orderItemId = repeatItemDetail.RepeatedOrderItemId + i++;
                        }

                        var newDeferredModifiers = new DeferredModifiers();
                        // From 35.0130 the child's own deferred modifiers are cloned, and earlier
                        // versions clone the parent's. Both branches draw ids from nextUniqueId.
                        if (CurrentStateVersion >= new decimal(350130, 0, 0, false, 4))
                        {
                            // Prior to a bug fix, this was getting the modifiers from the original order item details.
                            // Since this is recreating a child item, it needs to use the original child item details.
                            newDeferredModifiers = originalOrderComponent.DeferredModifiers.Clone(ref nextUniqueId);
                        }
                        else
                        {
                            newDeferredModifiers = originalOrderItem.DeferredModifiers.Clone(ref nextUniqueId);
                        }

                        OrderItemModifiers newModifiers;
                        // Uses the same version ranges as the parent's modifier clone, passing the
                        // child's new id instead.
                        if ((CurrentStateVersion >= new decimal(400140, 0, 0, false, 4) && CurrentStateVersion < new decimal(410000, 0, 0, false, 4)) ||
                            (CurrentStateVersion >= new decimal(410110, 0, 0, false, 4) && CurrentStateVersion < new decimal(420000, 0, 0, false, 4)) ||
                            CurrentStateVersion >= new decimal(420020, 0, 0, false, 4))
                        {
                            newModifiers = CloneOrderItemModifiers(originalOrderComponent.Modifiers, ref nextUniqueId, orderItemId);
                        }
                        else
                        {
                            newModifiers = CloneOrderItemModifiers(originalOrderComponent.Modifiers, ref nextUniqueId);
                        }

                        // The child points to the new parent through CompositeOrderItemId and
                        // keeps the original's component id, so the copy has the same composite
                        // shape as the source.
                        var childItem = new OrderItem(orderItemId,
                                                  order.Id,
                                                  itemId: originalOrderComponent.ItemId,
                                                  quantity: 1,
                                                  price: originalOrderComponent.OriginalPrice,
                                                  printerGroupId: originalOrderComponent.PrinterGroupId,
                                                  description: originalOrderComponent.Description,
                                                  note: originalOrderComponent.Note,
                                                  person: originalOrderComponent.Person,
                                                  orderTime: theEvent.Created,
                                                  dayPartId: originalOrderComponent.DayPartId,
                                                  revenueCenterId: originalOrderComponent.RevenueCenterId,
                                                  destinationId: originalOrderComponent.DestinationId,
                                                  sortPriority: originalOrderComponent.SortPriority,
                                                  cardNumber: originalOrderComponent.CardNumber,
                                                  modifiers: newModifiers,
                                                  deferredModifiers: newDeferredModifiers,
                                                  nonRevenueItem: originalOrderComponent.NonRevenueItem)
                                                  {
                                                      Held = originalOrderComponent.Held,
                                                      Units = originalOrderComponent.Units,
                                                      CompositeOrderItemId = repeatedOrderItem.Id,
                                                      CompositeComponentId = originalOrderComponent.CompositeComponentId
                                                  };

                        // Prices are set for the new parent and child before the child is added to
                        // the order.
                        ItemComboHelper.SetOrderItemPrices(repeatedOrderItem,
                                                           childItem,
                                                           theEvent.Created,
                                                           Settings,
                                                           CurrentStateVersion);

                        // The counter is saved to the order before each child is added, as well as
                        // after the loop.
                        order.NextUniqueId = nextUniqueId;
                        order.Entries.AddItem(childItem);

                        var childItemState = State.GetItemState(childItem.ItemId);
                        if (childItemState != null)
                        {
                            childItemState.QuantitySold += 1;
                        }

                        AddItemToKitchenQueue(theEvent, theEvent.Created, order, childItem);
                    }
                }
            }

            // This write keeps the ids used by items without components and by the last child.
            order.NextUniqueId = nextUniqueId;

            // The auto number is recomputed only after every new entry exists. Totals and the
            // modification notice follow.
            CalculateAndUpdateAutoNumber(order);

            RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);

            OnOrderModified(order, theEvent.Created);
        }

        #endregion

        #region Replace Item
        /// <summary>
        /// Marks the original item deleted, and under some versions removes it. It adds a clone of
        /// the event's item and moves the order's id counter past the new item and its modifiers.
        /// It then moves the sales count and kitchen entry from the old item to the new one, and
        /// reprices the parent when the new item is a combo child.
        /// </summary>
        private void ProcessReplaceItem(EventBase theEventBase)
        {
            var eventData = (ReplaceItemEvent)theEventBase;

            // A missing order throws with its id in the message.
            var order = State.Orders.GetById(eventData.OrderId) ?? throw new InvalidOrderException($"Order {eventData.OrderId} could not be found");

            // The order number is set before the item checks, so it is applied even if a check
            // below throws.
            SetFirstNormalOrderNumber(eventData.OrderNumber, order, eventData.TerminalId);

            var itemToBeReplaced = order.Entries.GetById(eventData.OriginalOrderItemId, CurrentStateVersion, false);
            var originalItem = (OrderItem)itemToBeReplaced;

            if (originalItem == null)
            {
                throw new InvalidOrderItemException();
            }

            // The replacement must exist and not be deleted in Settings, but this is checked only
            // from 31.99 up to 32.00 and from 32.03 on (scale 2).
            if (CurrentStateVersion >= new decimal(3199, 0, 0, false, 2) && CurrentStateVersion < new decimal(3200, 0, 0, false, 2) || CurrentStateVersion >= new decimal(3203, 0, 0, false, 2))
            {
                var itemId = eventData.OrderItem.ItemId;

                var theItem = Settings.Items.GetById(itemId);
                if (theItem == null || theItem.IsDeleted)
                {
                    throw new InvalidItemException(itemId);
                }
            }

            // originalItem is the cast of itemToBeReplaced. After 19.0 the flag is set through
            // both references.
            originalItem.Deleted = true;

            if (CurrentStateVersion > new decimal(190, 0, 0, false, 1))
            {
                itemToBeReplaced.Deleted = true;
            }

            // Removal from Entries happens only in 35.0250 up to 36.0010 and from 36.0070. In
            // other versions the deleted entry stays.
            if ((CurrentStateVersion >= new decimal(350250, 0, 0, false, 4) && CurrentStateVersion < new decimal(360010, 0, 0, false, 4)) || CurrentStateVersion >= new decimal(360070, 0, 0, false, 4))
            {
                order.Entries.Remove(itemToBeReplaced);
            }

            //There may be new modifiers created by the GetModifiers method.  We want to make sure we don't reuse any of these ids
            //so for now lets just find the largest and use that.

            var newOrderItem = eventData.OrderItem.Clone();

            // The counter starts at the new item's id and is raised to the largest modifier id
            // when that is higher. For example, item id 80 with modifiers up to 83 gives
            // NextUniqueId 84, and with no modifiers it gives 81.
            var nextUniqueId = newOrderItem.Id;

            if (newOrderItem.Modifiers.Count > 0)
            {
                var maxModifierId = GetModifiersMaxId(newOrderItem.Modifiers, true);
                if (maxModifierId > nextUniqueId)
                {
                    nextUniqueId = maxModifierId;
                }
            }

            // This compares the event's version, not CurrentStateVersion. Events older than 14.0
            // ignore modifier ids and use the item id plus one.
            if (eventData.Version >= new decimal(140, 0, 0, false, 1))
            {
                order.NextUniqueId = nextUniqueId + 1;
            }
            else
            {
                order.NextUniqueId = newOrderItem.Id + 1;
            }

            order.Entries.AddItem(newOrderItem);

            // OnItemOrdered runs after the new item is in Entries.
            OnItemOrdered(order, eventData.Created, eventData.EmployeeId, eventData.TerminalId);

            //Update the quantities sold for this item
            var newOrderItemItemState = State.GetItemState(newOrderItem.ItemId);
            // Each sales count moves only when its item state exists: plus one for the replacement
            // and minus one for the original.
            if (newOrderItemItemState != null)
            {
                newOrderItemItemState.QuantitySold += 1;
            }
            // This will logically cancel the old item under the covers if it can not be removed from the kds queue
            var originalItemItemState = State.GetItemState(originalItem.ItemId);
            if (originalItemItemState != null)
            {
                originalItemItemState.QuantitySold -= 1;
            }

            // From 21.0 the original is taken out of the kitchen queues before the new item is
            // queued.
            if (CurrentStateVersion >= new decimal(210, 0, 0, false, 1))
            {
                RemoveItemFromKitchenQueues(order, originalItem);
            }

            AddItemToKitchenQueue(eventData, eventData.Created, order, newOrderItem);

            // re-calculate combo price if it is a combo child item.
            if (CurrentStateVersion >= new decimal(300, 0, 0, false, 1) && newOrderItem.CompositeOrderItemId != 0)
            {
                // The parent is found by the new item's CompositeOrderItemId, and its component by
                // CompositeComponentId. Single throws unless exactly one component matches.
                var compositeParentItem = order.GetOrderItemById(newOrderItem.CompositeOrderItemId, _currentEvent.Version);
                var compositeParentItemReference = Settings.Items[compositeParentItem.ItemId];
                var compositeComponent = compositeParentItemReference.Components.Single(i => i.Id == newOrderItem.CompositeComponentId);
                // Before 35.0230, or in 36.0010 up to 36.0050, the old child's price is taken off
                // the parent before repricing. This happens only for rollup components whose old
                // child belonged to this parent.
                if (CurrentStateVersion < new decimal(350230, 0, 0, false, 4) ||
                    (CurrentStateVersion >= new decimal(360010, 0, 0, false, 4) && CurrentStateVersion < new decimal(360050, 0, 0, false, 4)))
                {
                    if (compositeComponent.RollupPrice &&
                        originalItem.CompositeOrderItemId == compositeParentItem.Id)
                    {
                        // Removing component item from the parent item.
                        // need to re-calculate the component pricing.
                        var defaultPriceFromComponentList = ItemComboHelper
                            .GetComponentItemPriceOverride(CurrentStateVersion,
                                                          Settings,
                                                          compositeParentItemReference,
                                                          compositeComponent.Id,
                                                          originalItem.ItemId,
                                                          compositeParentItem.DestinationId,
                                                          eventData.Created);

                        // The amount removed is the component-list override when there is one.
                        // Otherwise it is the old item's price, looked up fresh in 34.12 up to
                        // 35.0010 and from 35.0020, else its OriginalPrice. For example, a 12.00
                        // parent with no override and a looked-up price of 3.50 drops to 8.50.
                        decimal itemPrice;
                        if (CurrentStateVersion >= new decimal(350020, 0, 0, false, 4) ||
                            (CurrentStateVersion >= new decimal(3412, 0, 0, false, 2) && CurrentStateVersion < new decimal(350010, 0, 0, false, 4)))
                        {
                            var itemPriceCalc = new ItemPriceCalculator(Settings);
                            itemPrice = itemPriceCalc.GetPrice(originalItem.ItemId,
                                                               eventData.Created,
                                                               originalItem.DestinationId,
                                                               CurrentStateVersion);
                        }
                        else
                        {
                            itemPrice = originalItem.OriginalPrice;
                        }

                        compositeParentItem.Price -= defaultPriceFromComponentList ?? itemPrice;
                    }
                }
                // update the parent item.
                ItemComboHelper.SetOrderItemPrices(compositeParentItem,
                                                   newOrderItem,
                                                   eventData.Created,
                                                   Settings,
                                                   CurrentStateVersion);
            }
            // The auto number is recomputed after the entries and prices are final, then the order
            // is recalculated and observers are told.
            CalculateAndUpdateAutoNumber(order);

            RecalculateOrder(order, eventData.EmployeeId, eventData.Created, eventData.TerminalId);

            OnOrderModified(order, eventData.Created);
        }
        #endregion

        #region Reverse Deposit
        /// <summary>
        /// Changes no deposit data directly. It fetches the order with GetOpenOrder, recalculates
        /// it and raises OnOrderModified.
        /// </summary>
        private void ProcessReverseDeposit(EventBase eventBase)
        {
            var eventData = (ReverseOrderDepositEvent)eventBase;

            var order = State.GetOpenOrder(eventData.OrderId);
            RecalculateOrder(order, eventData.EmployeeId, eventData.Created, eventData.TerminalId);

            OnOrderModified(order, eventData.Created);
        }
        #endregion

        #region Run Scheduled Items
        /// <summary>
        /// Flags the scheduled item as executed today. An unknown id throws
        /// InvalidScheduledEventException.
        /// </summary>
        private void ProcessRunScheduledItem(EventBase theEventBase)
        {
            var theEvent = (RunScheduledItemEvent)theEventBase;
            var scheduledEventData = State.GetScheduledEventState(theEvent.ScheduledItemId);
            if (scheduledEventData == null)
            {
                throw new InvalidScheduledEventException();
            }

            scheduledEventData.ExecutedToday = true;
        }
        #endregion

        #region Rush Order
        /// <summary>
        /// In 36.0190 up to 37.0000 and from 37.0010, marks the order rushed with the event's cell
        /// destination and time. It then gives the matching kitchen orders on every queue
        /// consecutive positions starting at that destination. Other versions leave the order
        /// unchanged.
        /// </summary>
        private void ProcessRushOrder(EventBase theEventBase)
        {
            var theEvent = (RushOrderEvent)theEventBase;

            var order = State.Orders.GetById(theEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            if ((State.CurrentStateVersion >= new decimal(360190, 0, 0, false, 4) && State.CurrentStateVersion < new decimal(370000, 0, 0, false, 4)) || State.CurrentStateVersion >= new decimal(370010, 0, 0, false, 4))
            {
                int destinationId = theEvent.CellDestination;

                // This is needed for hold orders
                order.OrderRushed = true;
                order.CellDestination = destinationId;
                // This uses the event's Created time in UTC, so replaying the event stamps the same
                // time.
                order.OrderRushedTime = theEvent.Created.ToUniversalTime();

                // Entire order display queue and all its displayed items are expedited.
                foreach (var kitchenQueue in State.KitchenQueues.Values)
                {
                    var kitchenQueueState = State.GetKitchenQueueState(kitchenQueue.Id);

                    // A kitchen order is moved when it belongs to this order and is not bumped. It
                    // must also be sent, unless the queue shows unsent orders. Sorting by
                    // KitchenQueueIndex keeps the orders in their relative positions.
                    var kitchenOrderQueueItems = kitchenQueueState.KitchenOrders.Values
                        .Where(i =>
                            i.OrderId == order.Id &&
                            (i.IsSent || kitchenQueue.ShowUnsentOrders) &&
                            !i.IsBumped)
                        .OrderBy(i => i.KitchenQueueIndex);

                    // The counter restarts at the destination for each queue. For example,
                    // destination 2 with three matching kitchen orders gives indexes 2, 3 and 4 in
                    // their former order.
                    int minCellPosition = order.CellDestination;
                    kitchenOrderQueueItems.ForEach(kitchenOrder =>
                    {
                        kitchenOrder.OrderRushed = true;
                        kitchenOrder.RushedTime = order.OrderRushedTime;
                        kitchenQueueState.SetRushOrderKitchenQueueIndex(kitchenOrder, minCellPosition++);
                    });
                }
            }
        }
        #endregion

        #region Save Card to Party
        /// <summary>
        /// Replaces the party's CardData with the event's card details. From 47.0030 the masked
        /// account number is stored as well. An unknown party throws.
        /// </summary>
        private void ProcessSaveCardToParty(EventBase theEventBase)
        {
            var eventData = (SaveCardToPartyEvent)theEventBase;
            var party = State.Parties.GetById(eventData.PartyId);

            if (party == null)
            {
                throw new InvalidPartyException();
            }

            if (CurrentStateVersion >= new decimal(470030, 0, 0, false, 4))
            {
                party.CardData = new CardData
                {
                    AccountNumber = eventData.AccountNumber,
                    CardType = eventData.CardType,
                    ExpirationDate = eventData.ExpirationDate,
                    TenderType = eventData.TenderType,
                    MaskedAccountNumber = eventData.MaskedAccountNumber
                };
            }
            else
            {
                party.CardData = new CardData
                {
                    AccountNumber = eventData.AccountNumber,
                    CardType = eventData.CardType,
                    ExpirationDate = eventData.ExpirationDate,
                    TenderType = eventData.TenderType
                };
            }
        }
        #endregion

        #region Save Tab
        /// <summary>
        /// Overwrites the party's owner, name and guest count with the event's values. An unknown
        /// party throws InvalidPartyException.
        /// </summary>
        private void ProcessSaveTab(EventBase theEventBase)
        {
            var eventData = (SaveTabEvent)theEventBase;
            var theParty = State.Parties.GetById(eventData.PartyId);
            if (theParty == null)
            {
                throw new InvalidPartyException();
            }

            theParty.OwnerEmployeeId = eventData.EmployeeId;
            theParty.Name = eventData.Name;
            theParty.Size = eventData.GuestCount;
        }
        #endregion
    }
}
