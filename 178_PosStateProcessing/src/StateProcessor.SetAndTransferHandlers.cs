using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Processing.Helpers;
using Pos.Reductions;

namespace Pos.State.Processing
{
    /// <summary>
    ///     This class carries the state from one state back to the next.
    /// </summary>
    public partial class StateProcessor : IStateProcessor
    {
        /// <summary>
        ///     Called when an order is edited after payment or sending items. Every kitchen item that
        ///     belongs to the edited order items is flagged as being edited; items that were already
        ///     bumped are set to Recalled.
        /// </summary>
        private void EditSentItems(EditSentItemsEvent editSentItemEvent, Pos.State.Ordering.OrderItems registerOrderItems, Order registerOrder)
        {
            // Every kitchen queue is scanned because items of one order can be routed to several
            // queues; each matching kitchen order is checked item by item.
            foreach (KitchenQueue q in State.KitchenQueues.Values)
            {
                List<KitchenOrder> kitchenOrders = State.GetKitchenQueueState(q.Id).KitchenOrders
                    .Values.Where(o => o.OrderId == editSentItemEvent.OrderId).ToList();
                // ToList never returns null, so this check always passes; an order with no kitchen
                // orders in a queue yields an empty list and the loop body does nothing.
                if (kitchenOrders != null)
                {
                    foreach (KitchenOrder kitchenOrder in kitchenOrders)
                    {
                        foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items)
                        {
                            SetEditOnSentKitchenItems(registerOrderItems, kitchenOrderItem, kitchenOrder, registerOrder);
                        }
                    }
                }
            }
        }

        private void SetEditOnSentKitchenItems(Pos.State.Ordering.OrderItems registerOrderItems, KitchenOrderItem kitchenOrderItem, KitchenOrder kitchenOrder, Order registerOrder)
        {
            // Only kitchen items that map to one of the edited register items are touched; all
            // others keep their flags and do not add to the edit count.
            if (IsKitchenItemBeingEditied(registerOrderItems, kitchenOrderItem))
            {
                // Recall happens before IsEditing is set, so an already bumped item is first
                // returned to the kitchen and then flagged as edited.
                if (ShouldKitchenOrderBeRecalled(kitchenOrderItem, kitchenOrder))
                {
                    KitchenOrderHelper.SetKitchenOrderItemToRecalled(kitchenOrderItem, kitchenOrderItem.IsComplete);
                }
                kitchenOrderItem.IsEditing = true;
                // EditCount grows once per matching kitchen item in every queue, so one register
                // item routed to two queues adds two.
                registerOrder.EditCount++;
            }
        }

        private bool IsKitchenItemBeingEditied(Pos.State.Ordering.OrderItems registerOrderItems, KitchenOrderItem kitchenOrderItem)
        {
            // A kitchen item matches if any of its three ids resolves to a register item; the
            // checks are independent and later ones never clear an earlier match.
            bool foundKitchenItem = false;
            // the kitchen order's id is the composite's orderitem id (if we're dealing with a composite)
            // but the registers' order item's are mapped by the original_line_id (if its a composite)
            // the kitchen doesn't set the original version either
            if (registerOrderItems.GetById(kitchenOrderItem.CompositeOrderItemId, 50.0160M) != null && _currentEvent.Version >= 47.0060M)
                foundKitchenItem = true;

            // The plain id match uses the version of the event being processed, unlike the
            // composite lookup above, which passes a fixed version.
            if (registerOrderItems.GetById(kitchenOrderItem.Id, _currentEvent.Version) != null)
                foundKitchenItem = true;

            // Catches kitchen items whose parent line was replaced, by looking up the original
            // parent id on the register side.
            if (registerOrderItems.GetById(kitchenOrderItem.OriginalParentId, _currentEvent.Version) != null)
                foundKitchenItem = true;

            return foundKitchenItem;
        }

        private static bool ShouldKitchenOrderBeRecalled(KitchenOrderItem kitchenOrderItem, KitchenOrder kitchenOrder)
        {
            // Recall applies only when the item or its whole kitchen order was bumped and neither
            // is already recalled, so a second edit does not recall twice.
            return (kitchenOrderItem.IsBumped || kitchenOrder.IsBumped) && !kitchenOrderItem.IsRecalled && !kitchenOrder.IsRecalled;
        }

        private void ProcessSetDeliveryOrder(EventBase theEventBase)
        {
            var setDeliveryOrderEvent = (SetDeliveryOrderEvent)theEventBase;
            // A missing order stops processing before any delivery data or order number is
            // written.
            var order = State.Orders.GetById(setDeliveryOrderEvent.OrderId) ?? throw new InvalidOrderException($"Order {setDeliveryOrderEvent.OrderId} could not be found");
            SetFirstNormalOrderNumber(setDeliveryOrderEvent.OrderNumber, order, setDeliveryOrderEvent.TerminalId);

            // Address and phone are cloned so later changes to the event object do not reach the
            // live order; a null address or phone stays null.
            order.Delivery = new DeliveryData
            {
                AddressId = setDeliveryOrderEvent.AddressId,
                Address = Syrator.Foundation.Serialization.BinarySerializer.Clone(setDeliveryOrderEvent.Address),
                AddressCoordinate = setDeliveryOrderEvent.AddressCoordinate,
                PhoneNumber = Syrator.Foundation.Serialization.BinarySerializer.Clone(setDeliveryOrderEvent.PhoneNumber),
                PhoneNumberId = setDeliveryOrderEvent.PhoneNumberId
            };

            // The order is marked as started before it is recalculated, so the recalculation sees
            // it as a started order.
            OnOrderStarted(order, theEventBase.Created, theEventBase.EmployeeId, theEventBase.TerminalId);

            // Older event streams are replayed without a recalculation here so that rebuilt totals
            // match those recorded when the events were first applied.
            if (CurrentStateVersion >= 21.0M)
            {
                RecalculateOrder(order, setDeliveryOrderEvent.EmployeeId, theEventBase.Created, setDeliveryOrderEvent.TerminalId, null);
            }
            OnOrderModified(order, setDeliveryOrderEvent.Created);
        }

        private void ProcessSetFutureOrder(EventBase theEventBase)
        {
            var setFutureOrderEvent = (SetFutureOrderEvent)theEventBase;
            var order = State.Orders.GetById(setFutureOrderEvent.OrderId);
            if (order == null) { throw new InvalidOrderException(); }
            order.Name = setFutureOrderEvent.CustomerName;
            order.IsNewOrder = false;
            var party = State.Parties.GetById(order.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }
            party.Name = setFutureOrderEvent.CustomerName;

            foreach (var orderItem in order.Entries.Items)
            {
                // In these version ranges, cleared, deleted or voided items are skipped so they
                // are not held again or pulled from kitchen queues; older streams hold every item.
                if ((CurrentStateVersion >= 39.086M || (CurrentStateVersion >= 38.133M && CurrentStateVersion < 39.0M)) && (orderItem.Cleared || orderItem.Deleted || orderItem.Voided)) continue;
                orderItem.Held = true;
                orderItem.DelayMinutes = 0;
                // Held items must not be prepared yet, so they are taken off the kitchen queues
                // until the future order is released.
                RemoveItemFromKitchenQueues(order, orderItem);
            }

            if (theEventBase.Version > 3.0M && theEventBase.Version < 30.5M)
            {
                // set the order's destination to make sure that all items added to this future order use the correct destination
                SetOrderDestination(setFutureOrderEvent, order, setFutureOrderEvent.DestinationId, setFutureOrderEvent.Created);
            }

            // CreatedBusinessDate is set only when the future order data is first created; later
            // events for the same order keep the first business date.
            if (order.FutureOrder == null)
            {
                order.FutureOrder = new FutureOrderData
                {
                    CreatedBusinessDate = setFutureOrderEvent.BusinessDate,
                };
            }

            var futureOrderData = order.FutureOrder;
            futureOrderData.CustomerEmail = setFutureOrderEvent.CustomerEmail;
            futureOrderData.CustomerPhone = setFutureOrderEvent.CustomerPhone;
            futureOrderData.IsBeingEdited = setFutureOrderEvent.IsOrderBeingEdited;
            futureOrderData.PickupTime = setFutureOrderEvent.PickupTime;

            if (setFutureOrderEvent.IsOrderBeingEdited)
            {
                // Only parties that are neither a tab nor seated at a table are placed on the
                // future ordering lane, and only when such a lane is configured (a nonzero id).
                if (!party.IsTab && party.TableId == 0 && Settings.Options.FutureOrdering.LaneId != 0)
                {
                    var laneState = State.GetLaneState(Settings.Options.FutureOrdering.LaneId);
                    if (laneState == null)
                    {
                        throw new InvalidLaneException();
                    }

                    // In this narrow version window the order keeps its number and only the lane
                    // number is copied; in all other versions a fresh lane number replaces the
                    // order number.
                    if (CurrentStateVersion >= 38.017M && CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
                    {
                        party.LaneNumber = order.Number;
                    }
                    else
                    {
                        var orderNumber = laneState.GetNextOrderNumber();
                        order.Number = orderNumber;
                        party.LaneNumber = orderNumber;
                    }

                    // The party is added to the lane only once, so editing the same future order
                    // again does not add it twice.
                    if (!laneState.Parties.Keys.Contains(party.Id))
                    {
                        laneState.AddParty(party);
                    }
                }
            }
            // If not being edited and this future order was previously in edit mode - remove it from its current lane
            else
            {
                // A LaneId of zero means the order was never put on a lane, so there is nothing to
                // remove.
                if (order.LaneId != 0)
                {
                    var laneState = State.GetLaneState(order.LaneId);
                    if (laneState == null)
                        throw new InvalidLaneException();
                    laneState.RemoveParty(party);
                }
            }

            // This repeats the assignment made above; the value is unchanged by the lane handling
            // between the two.
            futureOrderData.IsBeingEdited = setFutureOrderEvent.IsOrderBeingEdited;
            if (setFutureOrderEvent.IsFutureDate)
            {
                futureOrderData.FutureDate = true;
                futureOrderData.FutureDateStatus = FutureDateOrderStatus.Pending;
            }
            else if (setFutureOrderEvent.MadeCurrentDate)
            {
                futureOrderData.FutureDateStatus = FutureDateOrderStatus.Processed;
            }

            // finalize any payments entered prior to seting the future order
            if (!setFutureOrderEvent.IsOrderBeingEdited && order.Change > 0)
            {
                SetChangeOwner(order, setFutureOrderEvent.EmployeeId, setFutureOrderEvent.TerminalId);
                FinalizePriorChange(order, false);
            }

            // Streams at or below version 3.0 are replayed without a future order recalculation to
            // keep the original results.
            if (theEventBase.Version > 3.0M)
            {
                State.RecalculateFutureOrder(order, _currentEvent.Created, party);
            }

            OnOrderModified(order, setFutureOrderEvent.Created);

            FutureOrderSetEventArgs eventArgs = new FutureOrderSetEventArgs(
                setFutureOrderEvent.OrderId,
                setFutureOrderEvent.MadeCurrentDate,
                setFutureOrderEvent.UpdatingFutureDateOrder,
                setFutureOrderEvent.PickupTime,
                setFutureOrderEvent.Created);

            RaiseStateProcessorEvent(FutureOrderSet, eventArgs);
            // Kitchen orders are refreshed last so they reflect the held flags, lane number and
            // recalculated totals set above.
            UpdateKitchenOrders(order);
        }

        private void ProcessSetFutureOrderParameters(EventBase theEventBase)
        {
            var setFutureOrderParametersEvent = (SetFutureOrderParametersEvent)theEventBase;

            State.FutureOrderLeadTimeOverride = setFutureOrderParametersEvent.Minutes;

            // The event carries an "unavailable" flag, so the stored "enabled" value is its
            // negation.
            State.OnlineOrderingEnabled = !setFutureOrderParametersEvent.OnlineOrderingUnavailable;
        }

        private void ProcessSetGuestCount(EventBase theEventBase)
        {
            var setGuestCountEvent = (SetGuestCountEvent)theEventBase;

            // find the party
            var party = State.Parties.GetById(setGuestCountEvent.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }

            party.Size = setGuestCountEvent.GuestCount;

            // Guest counts are recalculated before the orders, so each order's recalculation sees
            // the new party size.
            State.RecalculateGuestCounts(party);

            foreach (var order in party.Orders.Values)
            {
                RecalculateOrder(order, setGuestCountEvent.EmployeeId, theEventBase.Created, setGuestCountEvent.TerminalId, null);
                OnOrderModified(order, theEventBase.Created);
            }
        }

        private void ProcessSetItemNote(EventBase theEventBase)
        {
            var setItemNoteEvent = (SetItemNoteEvent)theEventBase;

            var order = State.Orders.GetById(setItemNoteEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // A missing item is not an error here; the note is simply not stored on the order.
            var orderItem = (OrderItem)order.Entries.GetById(setItemNoteEvent.OrderItemId, CurrentStateVersion);
            if (orderItem != null)
            {
                orderItem.Note = setItemNoteEvent.Note;
            }

            // update the kitchen order items in case we just added a kitchen note on an item already composed
            if (CurrentStateVersion >= 32.18M)
            {
                foreach (var q in State.KitchenQueues.Keys)
                {
                    var province = State.GetKitchenQueueState(q);
                    if (province == null) continue;
                    var queue = province.GetKitchenOrderByOrderId(order.Id, true);
                    if (queue == null) continue;
                    foreach (KitchenOrderItem kOrderItem in queue.Items)
                    {
                        if (kOrderItem.Id != setItemNoteEvent.OrderItemId || orderItem == null) continue;
                        // orderItem is not null here; kitchen items are skipped above when the
                        // order item was not found.
                        kOrderItem.Note = orderItem.Note;
                    }
                }
            }

            OnOrderModified(order, setItemNoteEvent.Created);
        }

        private void ProcessSetOrderDestination(EventBase theEventBase)
        {
            var setOrderDestinationEvent = (SetOrderDestinationEvent)theEventBase;

            var order = State.Orders.GetById(setOrderDestinationEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            var createdTime = setOrderDestinationEvent.Created;

            // In these version ranges the destination time is converted to the location's local
            // time; outside them the event's Created value is used unchanged.
            if (CurrentStateVersion >= 37.024M && CurrentStateVersion < 38.0000M ||
                CurrentStateVersion >= 38.014M && CurrentStateVersion < 44.002M ||
                CurrentStateVersion >= 44.017M && CurrentStateVersion < 45.0000M ||
                CurrentStateVersion >= 45.001M)
            {
                createdTime = Settings.Options.Location.GetLocalTime(setOrderDestinationEvent.Created);
            }

            SetOrderDestination(setOrderDestinationEvent, order, setOrderDestinationEvent.DestinationId, createdTime);

            // The destination is used without a null check, so the lookup is expected to resolve
            // whenever the order has delivery data.
            var destination = Settings.Destinations.GetById(setOrderDestinationEvent.DestinationId);
            // If this is a delivery order and we changed the destination to something that isn't a delivery destination
            // clear out the delivery data because the order is now considered dine in/carry out, etc. 
            // Don't clear it the other way around because an order that both is a quick service sales mixed mode
            // (dine in/carry out) and a delivery order does not have all of the addressing information required for
            // delivery orders
            if (order.Delivery != null &&
                !destination.IsDelivery)
            {
                order.Delivery = null;
            }

            if (CurrentStateVersion >= 21.0M)
            {
                // Promotions that no longer apply under the new destination are dropped before the
                // recalculation, so they do not count in the new totals.
                PromotionHelper.RemoveInvalidPromotions(Settings, order);
            }
            RecalculateOrder(order, setOrderDestinationEvent.EmployeeId, setOrderDestinationEvent.Created, setOrderDestinationEvent.TerminalId, null);
            OnOrderModified(order, setOrderDestinationEvent.Created);
        }

        private void ProcessSetPartyContactData(EventBase theEventBase)
        {
            var setPartyContactDataEvent = (SetPartyContactDataEvent)theEventBase;
            var eventProcessor = new SetPartyContactDataEventProcessor(
                setPartyContactDataEvent.PartyId,
                setPartyContactDataEvent.EmployeeId,
                setPartyContactDataEvent.TerminalId,
                setPartyContactDataEvent.ContactMethod,
                setPartyContactDataEvent.ContactData,
                State,
                Settings);
            eventProcessor.Execute();
        }

        private void ProcessSetSection(EventBase theEventBase)
        {
            var setSectionEvent = (SetSectionEvent)theEventBase;

            var targetTerminal = Settings.Terminals.GetById(setSectionEvent.TargetTerminalId);
            // A section can only be assigned to a register terminal, which is why the cast below
            // is done only after this check.
            if (targetTerminal == null || targetTerminal.TerminalType != TerminalType.Register)
            {
                throw new InvalidTerminalException();
            }

            var section = Settings.Sections.GetById(setSectionEvent.SectionId);
            if (section == null)
            {
                throw new InvalidSectionException();
            }

            ((RegisterTerminal)targetTerminal).SectionId = section.Id;
        }

        private void ProcessSetTaxExempt(EventBase theEventBase)
        {
            var setTaxExemptEvent = (SetTaxExemptEvent)theEventBase;

            var order = State.Orders.GetById(setTaxExemptEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }

            order.TaxExempt = setTaxExemptEvent.Exempt;
            order.TaxExemptId = setTaxExemptEvent.TaxExemptId;
            RecalculateOrder(order, setTaxExemptEvent.EmployeeId, setTaxExemptEvent.Created, setTaxExemptEvent.TerminalId, null);
            OnOrderModified(order, setTaxExemptEvent.Created);
        }

        private void ProcessShiftDeleted(EventBase theEventBase)
        {
            var deleteShiftEventProcessor = _eventProcessorFactory.CreateDeleteShiftEventProcessor((DeleteShiftEvent) theEventBase);
            deleteShiftEventProcessor.Execute();

            // The event arguments are built by the processor, so they are raised only after
            // Execute has run.
            RaiseStateProcessorEvent(ShiftDeleted, deleteShiftEventProcessor.EventArgs);
        }

        private void ProcessSplitOrderItemCombined(EventBase eventBase)
        {
            var splitOrderItemCombinedEvent = (SplitOrderItemCombinedEvent)eventBase;
            var eventProcessor = new SplitOrderItemCombinedEventProcessor(
                splitOrderItemCombinedEvent.TerminalId,
                splitOrderItemCombinedEvent.EmployeeId,
                splitOrderItemCombinedEvent.OrderId,
                splitOrderItemCombinedEvent.SelectedOrderItemIds,
                splitOrderItemCombinedEvent.Denominator,
                splitOrderItemCombinedEvent.SplitItemId,
                splitOrderItemCombinedEvent.Created,
                State,
                Settings);
            eventProcessor.Execute();
        }

        private void ProcessStartBreak(EventBase theEventBase)
        {
            var startBreakEvent = (StartBreakEvent)theEventBase;
            EmployeeState employeeState;
            // Within these version ranges the break is applied to the target employee; older
            // streams apply it to the employee who recorded the event.
            if ((CurrentStateVersion >= 48.011M && CurrentStateVersion < 49.0000M) || CurrentStateVersion >= 49.0002M)
            {
                employeeState = State.GetEmployeeState(startBreakEvent.TargetEmployeeId);
            }
            else
            {
                employeeState = State.GetEmployeeState(theEventBase.EmployeeId); 
            }
            if (employeeState == null)
            {
                throw new InvalidEmployeeException();
            }
            var shift = employeeState.Shifts.CurrentShift;
            if (shift == null)
            {
                throw new InvalidShiftException();
            }

            // The break is looked up again by its number right after starting it, so the raised
            // arguments carry the stored break object.
            shift.StartBreak(startBreakEvent.BreakNumber, startBreakEvent.TypeId, startBreakEvent.Paid, theEventBase.Created);

            BreakStartedEventArgs breakStartedEventArgs = new BreakStartedEventArgs(
                shift,
                shift.Breaks.GetBreakByNumber(startBreakEvent.BreakNumber));

            RaiseStateProcessorEvent(BreakStarted, breakStartedEventArgs);
        }

        private void ProcessSubstituteComboComponent(EventBase theEventBase)
        {
            var substituteComboComponentEvent = (SubstituteComboComponentEvent)theEventBase;
            var order = State.Orders.GetById(substituteComboComponentEvent.OrderId) ?? throw new InvalidOrderException($"Order {substituteComboComponentEvent.OrderId} could not be found");
            SetFirstNormalOrderNumber(substituteComboComponentEvent.OrderNumber, order, substituteComboComponentEvent.TerminalId);

            if (substituteComboComponentEvent.OrderItem == null)
            {
                throw new InvalidOrderItemException();
            }
            // The event's item is cloned so the live order never shares objects with the event.
            var orderItem = substituteComboComponentEvent.OrderItem.Clone();
            if (CurrentStateVersion >= 35.01M)
            {
                // nextUniqueId is a local copy passed by ref, and it is not written back; the
                // order's NextUniqueId is set later from the highest id in the combo.
                var nextUniqueId = order.NextUniqueId;
                var orderItems = new List<OrderItemBase> { orderItem };

                // Assign unique ids to the modifiers of the combo if we store deferred modifiers
                if (Settings.Options.Ordering.AllowDeferredModifiers)
                {
                    AssignDeferredModifiersToOrderItems(substituteComboComponentEvent.DeferredModifiersByOrderItem ?? new DeferredModifiersByOrderItem(), orderItems, ref nextUniqueId);
                }
            }

            var itemState = State.GetItemState(orderItem.ItemId);
            if (itemState == null)
            {
                throw new InvalidItemException();
            }

            var originalOrderItem = order.Entries.GetById(substituteComboComponentEvent.OriginalOrderItemId, _currentEvent.Version);
            var orderItemToDelete = (OrderItem)originalOrderItem;
            if (orderItemToDelete != null)
            {
                orderItemToDelete.Deleted = true;

                // The entry is deleted through both references; from version 19 onward the second
                // assignment is also made.
                if (CurrentStateVersion > 19.0M)
                {
                    originalOrderItem.Deleted = true;
                }
            }

            // remove the deleted substitution component; we can't do this until after subsequent compares to
            // deleted vs. original order items determines if items have been changed or not (else delivery editing creates erroneous errands)
            if (CurrentStateVersion >= 35.0250M && CurrentStateVersion < 36.001M || CurrentStateVersion >= 36.007M)
            {
                // Removal comes after the deleted flag is set, so comparisons between deleted and
                // original items still see the item as deleted.
                order.Entries.Remove(originalOrderItem);
            }

            // determine the max id in the entire combo to assign to the order's NextUniqueId
            int maxId = orderItem.Id;
            foreach (var modifier in orderItem.Modifiers)
            {
                if (modifier.Id > maxId)
                    maxId = modifier.Id;
            }

            // Example: an item with id 12 and modifiers 13 and 15 sets NextUniqueId to 16, so the
            // next new entry does not reuse an id from the combo.
            order.NextUniqueId = maxId + 1;

            order.Entries.Add(orderItem);

            // update the item's order time, since long-running orders are a common scenario - this impacts course delays
            // LA changes have altered the item's order time in the client already appropriately in some cases,
            // but we're no longer using the calculated order time from there
            orderItem.OrderTime = substituteComboComponentEvent.Created;

            // new items on a future order are held at this point
            if (order.IsFutureOrder)
            {
                orderItem.Held = true;
                orderItem.DelayMinutes = 0;
            }

            orderItem.DestinationId = order.DestinationId;

            // flag refunded items
            if (order.Refund)
            {
                orderItem.Refunded = true;

                foreach (var componentModifier in orderItem.Modifiers)
                {
                    SetModifierToRefund(componentModifier);
                }
            }

            if (orderItem.CompositeOrderItemId != 0)
            {
                var compositeItem = (OrderItem)order.Entries.GetById(orderItem.CompositeOrderItemId, _currentEvent.Version);
                // The rollup correction needs the replaced item, so it is skipped when no original
                // item was found.
                if (CurrentStateVersion >= 30.0M && originalOrderItem != null)
                {
                    var item = Settings.Items.GetById(compositeItem.ItemId);

                    var component = item.Components.FirstOrDefault(i => i.Id == orderItem.CompositeComponentId);
                    if ((CurrentStateVersion < 35.0230M) || 
                           (CurrentStateVersion >= 36.001M && CurrentStateVersion < 36.005M))
                    {
                        if (component?.RollupPrice == true)
                        {
                            // When the OrderComboComponent processor was still using this event data, this logic was 
                            // still necessary to cover the case where a component's price was overridden; in this case
                            // the price of the selection would already account for the full price and this correction
                            // was needed; in version 35.230 this processor was changed to do the price handling similar
                            // to "ProcessOrderCompositeComponent", so this was no longer necessary.
                            decimal? componentItemPriceOverride = ItemComboHelper.GetComponentItemPriceOverride(
                                CurrentStateVersion,
                                Settings,
                                item,
                                component.Id,
                                orderItemToDelete.ItemId,
                                compositeItem.DestinationId,
                                substituteComboComponentEvent.Created);

                            // This subtracts the replaced component's override price, or its
                            // original price when there is no override, from the combo parent's
                            // price.
                            compositeItem.Price -= componentItemPriceOverride ?? orderItemToDelete.OriginalPrice;
                        }
                    }
                }
                ItemComboHelper.SetOrderItemPrices(compositeItem, orderItem, substituteComboComponentEvent.Created, Settings, CurrentStateVersion);
            }

            State.CalculateAutoNumbers(order);

            // composed, check to see if we need to autoser
            OnItemOrdered(order, substituteComboComponentEvent.Created, substituteComboComponentEvent.EmployeeId, substituteComboComponentEvent.TerminalId);

            // recalculate promotions & discounts for the entire order
            RecalculateOrder(order, substituteComboComponentEvent.EmployeeId, substituteComboComponentEvent.Created, substituteComboComponentEvent.TerminalId, null);

            // Each substitution counts as one more unit sold of the new item.
            itemState.QuantitySold += 1;

            // remove the deleted substitution component; this was causing an exception for the local state mod, previously the orderItemToDelete==null
            // condition prevented this code from being hit.
            if ((CurrentStateVersion >= 30.9M && CurrentStateVersion < 31.0M) || CurrentStateVersion >= 31.5M)
            {
                // The kitchen item of the replaced component is removed before the new one is
                // added, so the queue never shows both.
                RemoveItemFromKitchenQueues(order, orderItemToDelete);
            }

            AddItemToKitchenQueue(substituteComboComponentEvent, substituteComboComponentEvent.Created, order, orderItem);

            UpdateKitchenAutoNumber(order);

            OnOrderModified(order, substituteComboComponentEvent.Created);
        }

        private void ProcessTransferItems(EventBase theEventBase)
        {
            var transferItemsEvent = (TransferItemsEvent)theEventBase;

            var sourceOrder = State.Orders.GetById(transferItemsEvent.FromOrderId);
            var destinationOrder = State.Orders.GetById(transferItemsEvent.ToOrderId);

            // paranoid
            if (sourceOrder == null || destinationOrder == null)
            {
                throw new InvalidOperationException();
            }

            foreach (var orderItemId in transferItemsEvent.OrderItemIds)
            {
                var orderItem = (OrderItem)sourceOrder.Entries.GetById(orderItemId, _currentEvent.Version);
                if (orderItem == null)
                {
                    throw new InvalidOrderItemException();
                }

                RemovePromotionsForOrderItem(sourceOrder, orderItem);

                var transferredItem = orderItem.Clone();
                transferredItem.OrderId = destinationOrder.Id;

                // set the id for the entry
                transferredItem.Id = destinationOrder.NextUniqueId;

                // clear out discounts
                transferredItem.Discounts.Clear();

                // clear out promotions, but also set them to 0 to force a recalculation for the order (so that in normal nested combo cases, the lead component can be 0 while the other bundled items account for the reduction amount, in the case where the order is modified the follow bundled items won't have a zero subtotal)
                foreach (var p in transferredItem.Promotions)
                {
                    p.Amount = 0.0M;
                }

                transferredItem.Promotions.Clear();

                // bump up the entry id
                destinationOrder.NextUniqueId = transferredItem.Id + 1;

                // add this item to the new order
                destinationOrder.Entries.Add(transferredItem);

                // if the orderItem becomes sent before transfer complete is received its destroyed on the queue.
                // extra care needs to be taken to make sure it's the destined order.
                if (CurrentStateVersion >= 39.091M)
                {
                    // From version 39.091 onward, sent items stay on their kitchen queue because
                    // it may already have dropped them; only unsent items are moved.
                    if (!orderItem.Sent)
                    {
                        RemoveItemFromKitchenQueues(sourceOrder, orderItem);
                        AddItemToKitchenQueue(transferItemsEvent, transferItemsEvent.Created, destinationOrder, transferredItem);
                    }
                }
                else
                {
                    RemoveItemFromKitchenQueues(sourceOrder, orderItem);
                    AddItemToKitchenQueue(transferItemsEvent, transferItemsEvent.Created, destinationOrder, transferredItem);
                }

                // mark old item as cleared
                orderItem.Cleared = true;
            }

            // Auto numbers are recalculated only for the source order, which lost items.
            CalculateAndUpdateAutoNumber(sourceOrder);

            if (CurrentStateVersion > 10.0M)
            {
                // recalculate the orders
                RecalculateOrder(sourceOrder, transferItemsEvent.EmployeeId, transferItemsEvent.Created, transferItemsEvent.TerminalId, null);
                RecalculateOrder(destinationOrder, transferItemsEvent.EmployeeId, transferItemsEvent.Created, transferItemsEvent.TerminalId, null);
            }

            OnOrderModified(sourceOrder, transferItemsEvent.Created);
            OnOrderModified(destinationOrder, transferItemsEvent.Created);
        }

        private void ProcessTransferParties(EventBase theEventBase)
        {
            var transferPartiesEvent = (TransferPartiesEvent)theEventBase;
            foreach (var partyId in transferPartiesEvent.PartyIds)
            {
                var party = State.Parties.GetById(partyId);
                if (party == null)
                {
                    throw new InvalidPartyException();
                }

                // Only ownership fields are set here; parties and their orders are not moved.
                party.FromEmployeeId = transferPartiesEvent.EmployeeId;
                party.ToEmployeeId = transferPartiesEvent.ToEmployeeId;
            }
        }

        private void ProcessUnassignCashDrawer(EventBase theEventBase)
        {
            var unassignCashDrawerEvent = (UnassignCashDrawerEvent)theEventBase;
            var eventProcessor = new UnassignCashDrawerEventProcessor(
                unassignCashDrawerEvent.CashDrawerId,
                unassignCashDrawerEvent.OriginalEmployeeId,
                unassignCashDrawerEvent.TillNumber,
                State,
                Settings);
            eventProcessor.Execute();
        }
    }
}
