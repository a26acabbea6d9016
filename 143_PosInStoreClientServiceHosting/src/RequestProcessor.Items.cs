/*
 * Handles the requests that change an order's items, combos, notes and chits, and the kitchen's
 * stations, queues and printers. Each handler takes the state's lock object, then checks that the
 * orders, items, stations, queues or printers it names exist, either directly or through a
 * validator. Only after every check does it report a single event to the state, so a failed check
 * throws before any event is built. Handlers that hand out new ids count up locally from the
 * order's NextUniqueId and leave the order's own counter unchanged. RushKitchenOrder is the
 * exception to the single lock: it releases the lock around its call to the frontend service and
 * takes it again to report its event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InStoreFrontendService.TerminalClient;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows.Service;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// The requests on an order's items, combos and chits, and the kitchen's.
    /// </summary>
    public partial class RequestProcessor
    {
        /// <summary>
        /// Unlike the other handlers here, no lookup or validation comes before the event.
        /// </summary>
        public void AddPreviousDaysKitchenOrders(AddPreviousDaysKitchenOrdersRequest request)
        {
            lock (_state.LockObject)
            {
                // The kitchen orders a kitchen kept from an earlier business date are taken as they
                // are; the state processor logs and skips those it cannot place.
                var event_ = new AddPreviousDaysKitchenOrdersEvent(request.PersistedKitchenOrders);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// The validator's Execute runs before the event is built, and ComboBrokenEvent is reported
        /// only if Execute returns normally.
        /// </summary>
        public void BreakCombo(BreakComboRequest request)
        {
            lock (_state.LockObject)
            {
                new BreakComboValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.OrderItemId, _settings, _state).Execute();

                var event_ = new ComboBrokenEvent(request.TerminalId, request.EmployeeId, request.OrderId, request.OrderItemId);
                _state.ReportEvent(event_);
            }
        }

        public void ClearItemNote(ClearItemNoteRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The item is looked up at CurrentStateVersion, so an item the state does not see
                // in that version counts as missing.
                if (order.GetOrderItemById(request.OrderItemId, _state.CurrentStateVersion) == null)
                    throw new OrderItemNotFoundException();

                var event_ = new ClearItemNoteEvent(request.OrderId, request.OrderItemId);
                _state.ReportEvent(event_);
            }
        }

        public void ClearOrder(ClearOrderRequest request)
        {
            lock (_state.LockObject)
            {
                // Only the unsent items are cleared; the sent ones stay for a void.
                _state.GetOpenOrder(request.OrderId);

                // The GetOpenOrder call above is made only for its effect; its result is not used,
                // and the event carries just the order id.
                var event_ = new ClearOrderEvent(request.OrderId);
                _state.ReportEvent(event_);
            }
        }

        public void ClearSelectedItems(ClearSelectedItemsRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);

                // Every entry is looked up before the event, so one unknown id clears nothing.
                foreach (int orderItemId in request.OrderItemIds)
                {
                    if (order.Entries.GetById(orderItemId, _state.CurrentStateVersion, false) == null)
                        throw new OrderItemNotFoundException();
                }

                // The request's id list goes into the event unchanged, so an id repeated in it
                // passes the check each time and is passed on repeated.
                var event_ = new ClearSelectedItemsEvent(request.OrderId, request.OrderItemIds);
                _state.ReportEvent(event_);
            }
        }

        public void CloseStations(CloseStationsRequest request)
        {
            // Read once, so the same collection is both checked and put in the event.
            var stationIds = request.StationIds;

            lock (_state.LockObject)
            {
                // Every station is checked before the event, so one unknown or already closed
                // station rejects the whole request.
                foreach (var stationId in stationIds)
                {
                    StationState stationState = _state.GetStationState(stationId);
                    if (stationState == null)
                        throw new InvalidStationException();

                    // IsClosed is tested only after the null test, so an unknown station gives
                    // InvalidStationException and never StationClosedException.
                    if (stationState.IsClosed)
                        throw new StationClosedException();
                }

                var event_ = new CloseStationsEvent(stationIds);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// A new order item of the order for an item of the settings, numbered from the order's
        /// next unique id (its modifiers after it), as OrderItems orders one.
        /// </summary>
        private OrderItem CreateOrderItem(Order order, int itemId, int quantity, decimal price, string description, string note, sbyte person,
            string cardNumber, OrderItemModifiers modifiers, DeferredModifiers deferredModifiers, int menuItemId)
        {
            Item item = _settings.Items.GetById(itemId);
            // A deleted item is rejected the same way as an unknown one; both throw
            // InvalidItemException carrying the item id.
            if (item == null || item.IsDeleted)
                throw new InvalidItemException(itemId);

            DateTime timeUtc = DateTime.UtcNow;
            // The same UTC instant is stored as the item's time and, converted to the location's
            // local time, picks its day part, so the two always agree.
            int dayPartId = _settings.DayParts.GetDayPartForTime(_settings.Options.Location.GetLocalTime(timeUtc));
            // Works on a local copy of the counter. For example, with NextUniqueId 40 the item
            // gets id 40 and nextUniqueId becomes 41, the first id offered to its modifiers.
            int nextUniqueId = order.NextUniqueId;
            // Null modifiers or deferred modifiers are replaced with empty collections, so the
            // item never holds null for either.
            var orderItem = new OrderItem(nextUniqueId++, order.Id, itemId, quantity, price, item.PrinterGroupId, description, note, person, timeUtc, dayPartId,
                item.RevenueCenterId, order.DestinationId, item.SortPriority, cardNumber, modifiers ?? new OrderItemModifiers(),
                deferredModifiers ?? new DeferredModifiers(), item.NonRevenueItem, 1, 0, menuItemId);
            // Items created on a refund order are marked refunded.
            orderItem.Refunded = order.Refund;

            // count starts at zero and is passed by ref; its final value is not used here.
            int count = 0;
            SetModifierIdsAndValidate(orderItem.Modifiers, nextUniqueId, orderItem.Id, ref count);
            return orderItem;
        }

        public void RePrintOrderChit(RePrintOrderChitRequest request)
        {
            lock (_state.LockObject)
            {
                // Closed orders' chits can be reprinted too; their closed flag travels with the event.
                var order = _state.Orders.GetById(request.OrderId);
                // A null lookup is the only rejection here.
                if (order == null)
                    throw new InvalidOrderException();

                var event_ = new RePrintOrderChitEvent(request.OrderId, order.Closed);
                _state.ReportEvent(event_);
            }
        }

        public void RemoveItems(RemoveItemsRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);

                // A sent item is voided, not removed; one such item rejects the whole request.
                foreach (int orderItemId in request.OrderItemIds)
                {
                    var entry = order.Entries.GetById(orderItemId, _state.CurrentStateVersion, false);
                    if (entry == null)
                        throw new OrderItemNotFoundException();

                    // For entries that are not OrderItems the cast gives null and the test fails,
                    // so only a sent OrderItem can raise ItemSentException.
                    if ((entry as OrderItem)?.Sent == true)
                        throw new ItemSentException();
                }

                // The additional data changes are passed on without any check here.
                var event_ = new RemoveItemsEvent(request.OrderId, request.OrderItemIds, request.OrderItemAdditionalDataChanges);
                _state.ReportEvent(event_);
            }
        }

        public RemoveModifiersReply RemoveModifiers(RemoveModifiersRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);

                // Each parent is worked on as a copy, which loses the modifiers removed from it, so
                // the deferred modifiers are worked out from what stays.
                var parents = new Dictionary<int, OrderItemBase>();
                foreach (OrderItemModifier modifier in request.Modifiers)
                {
                    if (!parents.TryGetValue(modifier.ParentEntryId, out OrderItemBase parent))
                    {
                        parent = order.GetOrderEntryById(modifier.ParentEntryId, _state.CurrentStateVersion) as OrderItemBase;
                        if (parent == null)
                            throw new InvalidOrderItemException();

                        // Modifiers of a sent item are removed only while it is being edited.
                        OrderItem orderItem = parent as OrderItem ?? order.GetParentOrderItem(parent, _state.CurrentStateVersion);
                        if (orderItem == null)
                            throw new InvalidOrderItemException();

                        if (orderItem.Sent && !orderItem.IsEditing)
                            throw new CantRemoveModifiersForSentOrderException();

                        // Modifiers are removed from this clone, not from the entry the order
                        // holds; the state is changed only through the event.
                        parent = parent.Clone();
                        parents.Add(modifier.ParentEntryId, parent);
                    }

                    parent.Modifiers.Remove(modifier);
                }

                // When the option is off this stays empty, so the event always receives a
                // collection.
                var deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
                if (_settings.Options.Ordering.AllowDeferredModifiers)
                {
                    foreach (var parent in parents.Values)
                    {
                        CreateDeferredModifiers(order, parent, parent.Modifiers, deferredModifiersByOrderItem);
                    }
                }

                var event_ = new RemoveModifiersEvent(request.OrderId, request.Modifiers, deferredModifiersByOrderItem);
                _state.ReportEvent(event_);

                // The reply echoes the requested modifier ids in request order; the result of each
                // Remove call is ignored.
                return new RemoveModifiersReply(new IdList(request.Modifiers.Select(m => m.Id)));
            }
        }

        public void RepeatCombos(RepeatCombosRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // Each repeated combo takes the next id for its promotion, then one for each of its
                // items.
                int nextUniqueId = order.NextUniqueId;
                var details = new RepeatComboDetails();

                // Promotions and their items are checked one promotion at a time, but the details
                // stay local until the event. A failure on a later promotion therefore reports
                // nothing. A Quantity of zero or less adds no details, yet the promotions are
                // still checked and an event is reported.
                foreach (int orderPromotionId in request.PromotionIds)
                {
                    var orderPromotion = order.Promotions.GetById(orderPromotionId);
                    if (orderPromotion == null)
                        throw new OrderPromotionNotFoundException();

                    foreach (int orderItemId in orderPromotion.OrderItemIds)
                    {
                        // Called only for its validation; the returned item is discarded.
                        _stateValidator.GetValidOrderItem(request.OrderId, orderItemId);
                    }

                    for (int i = 0; i < request.Quantity; i++)
                    {
                        // Worked example: with NextUniqueId 100, Quantity 2 and a promotion
                        // holding items 5 and 6, the first copy gets promotion id 100 and item ids
                        // 101 and 102. The second copy gets 103, with 104 and 105.
                        var detail = new RepeatComboDetail { OriginalOrderPromotionId = orderPromotionId, RepeatedOrderPromotionId = nextUniqueId++ };
                        foreach (int orderItemId in orderPromotion.OrderItemIds)
                        {
                            detail.RepeatCombosItemDetails.Add(new RepeatComboItemDetail(orderItemId, nextUniqueId++));
                        }

                        details.Add(detail);
                    }
                }

                var event_ = new RepeatCombosEvent(request.OrderId, details);
                _state.ReportEvent(event_);
            }
        }

        public void RepeatItems(RepeatItemsRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // Each repeat takes the next id; the state numbers the repeats' modifiers and
                // components after the highest of them.
                int nextUniqueId = order.NextUniqueId;
                var details = new RepeatItemDetails();

                foreach (int orderItemId in request.ItemIds)
                {
                    _stateValidator.GetValidOrderItem(request.OrderId, orderItemId);

                    for (int i = 0; i < request.Quantity; i++)
                    {
                        // Worked example: with NextUniqueId 50, Quantity 3 and ItemIds 7 and 9,
                        // item 7's repeats get ids 50, 51 and 52, and item 9's get 53, 54 and 55.
                        details.Add(new RepeatItemDetail(orderItemId, nextUniqueId++));
                    }
                }

                var event_ = new RepeatItemsEvent(request.OrderId, details);
                _state.ReportEvent(event_);
            }
        }

        public void ReplaceItem(ReplaceItemRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The original must be an OrderItem; any other kind of entry at that id is treated
                // as not found.
                if (!(order.Entries.GetById(request.OriginalOrderItemId, _state.CurrentStateVersion, false) is OrderItem))
                    throw new OrderItemNotFoundException();

                OrderItem orderItem = CreateOrderItem(order, request.ItemId, request.Quantity, request.Price, request.Description, request.Note, request.Person,
                    request.CardNumber, request.Modifiers, request.DeferredModifiers, 0);
                // Units and the composite ids are set after creation because CreateOrderItem takes
                // none of them.
                orderItem.Units = request.Units;
                orderItem.CompositeOrderItemId = request.CompositeOrderItemId;
                orderItem.CompositeComponentId = request.CompositeComponentId;

                var event_ = new ReplaceItemEvent(request.OrderId, GetFirstNormalOrderNumber(order), request.OriginalOrderItemId, orderItem);
                _state.ReportEvent(event_);
            }
        }

        public void RerouteKitchenDisplay(RerouteKitchenDisplayRequest request)
        {
            lock (_state.LockObject)
            {
                // The view is checked against the settings, but the target queue is checked
                // against the state.
                if (_settings.KitchenViews.GetById(request.KitchenViewId) == null)
                    throw new InvalidKitchenViewException(request.KitchenViewId);

                if (_state.GetKitchenQueueState(request.ToKitchenQueueId) == null)
                    throw new InvalidKitchenQueueException();

                var event_ = new RerouteKitchenDisplayEvent(request.KitchenViewId, request.ToKitchenQueueId, request.Persist);
                _state.ReportEvent(event_);
            }
        }

        public void RerouteKitchenQueue(RerouteKitchenQueueRequest request)
        {
            lock (_state.LockObject)
            {
                // Rerouting a queue to itself ends its reroute.
                if (_state.GetKitchenQueueState(request.FromKitchenQueueId) == null || _state.GetKitchenQueueState(request.ToKitchenQueueId) == null)
                    throw new InvalidKitchenQueueException();

                var event_ = new RerouteKitchenQueueEvent(request.FromKitchenQueueId, request.ToKitchenQueueId, request.Persist);
                _state.ReportEvent(event_);
            }
        }

        public ReroutePrintJobReply ReroutePrintJob(ReroutePrintJobRequest request)
        {
            lock (_state.LockObject)
            {
                // The state keeps no print jobs: the event goes to the terminals, and the one whose
                // printer the job is routed to prints it.
                if (_settings.Printers.GetById(request.PrintJob.PrinterId) == null)
                    throw new InvalidPrinterException();

                var event_ = new ReroutePrintJobEvent(request.PrintJob, request.ExpirationDate);
                _state.ReportEvent(event_);
                return new ReroutePrintJobReply(true);
            }
        }

        public void ReroutePrinter(ReroutePrinterRequest request)
        {
            lock (_state.LockObject)
            {
                // A reroute printer of 0 ends the printer's reroute.
                if (_state.GetPrinterState(request.PrinterId) == null)
                    throw new InvalidPrinterException();

                if (request.ReroutePrinterId != 0 && _settings.Printers.GetById(request.ReroutePrinterId) == null)
                    throw new InvalidPrinterException();

                var event_ = new ReroutePrinterEvent(request.PrinterId, request.ReroutePrinterId);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Moves an order within the kitchen's sequence: the in-store frontend service keeps the
        /// sequence, reached as the register that hosts this service reaches it; the store's state
        /// then rushes the order to that cell (RushOrderEvent).
        /// </summary>
        public void RushKitchenOrder(RushKitchenOrderRequest request)
        {
            // This lock covers only the order check and is released before the frontend call.
            lock (_state.LockObject)
            {
                if (_state.Orders.GetById(request.OrderId) == null)
                    throw new InvalidOrderException();
            }

            // When no factory is registered, the null-conditional call gives null, and the request
            // fails with OfflineUnavailableException.
            ITerminalInStoreFrontendService frontendService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFrontendServiceFactory>(false)?.CreateService();
            if (frontendService == null)
                throw new OfflineUnavailableException();

            // This call runs outside the lock, so other requests can proceed while it waits. The
            // order check above is not repeated before the event, and if this call throws, no
            // RushOrderEvent is reported.
            frontendService.RushKitchenOrder(request);
            lock (_state.LockObject)
            {
                _state.ReportEvent(new RushOrderEvent(request.OrderId, request.NewPosition));
            }
        }

        public void SaveManualExpoSortOrder(SaveManualExpoSortOrderRequest request)
        {
            lock (_state.LockObject)
            {
                foreach (long orderId in request.ManuallySortedOrderIds)
                {
                    // Any existing order passes here, closed or open. An empty list passes every
                    // check and is reported as is.
                    if (_state.Orders.GetById(orderId) == null)
                        throw new InvalidOrderException();
                }

                var event_ = new SaveManualExpoSortOrderEvent(request.ManuallySortedOrderIds);
                _state.ReportEvent(event_);
            }
        }

        public void SendOrderItems(SendOrderItemsRequest request)
        {
            lock (_state.LockObject)
            {
                // The send validator runs before the open-order lookup and the item checks.
                _operationValidatorFactory.CreateOrderSendValidator(request.OrderId, request.EmployeeId).Execute();

                Order order = _state.GetOpenOrder(request.OrderId);
                foreach (int orderItemId in request.OrderItemIds)
                {
                    if (order.Entries.GetById(orderItemId, _state.CurrentStateVersion, false) == null)
                        throw new OrderItemNotFoundException();
                }

                var event_ = new SendOrderItemsEvent(request.OrderId, GetNormalOrderNumber(order), request.DestinationId, request.OrderItemIds);
                _state.ReportEvent(event_);
            }
        }

        public void SendWithDestination(SendWithDestinationRequest request)
        {
            lock (_state.LockObject)
            {
                _operationValidatorFactory.CreateOrderSendValidator(request.OrderId, request.EmployeeId).Execute();
                _state.GetOpenOrder(request.OrderId);

                // Only the send validator and the open-order lookup run here; the destination id
                // goes into the event unchecked.
                var event_ = new SendWithDestinationEvent(request.OrderId, request.DestinationId);
                _state.ReportEvent(event_);
            }
        }

        public void SetItemNote(SetItemNoteRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                if (order.GetOrderItemById(request.OrderItemId, _state.CurrentStateVersion) == null)
                    throw new OrderItemNotFoundException();

                // The note text is passed on unchecked.
                var event_ = new SetItemNoteEvent(request.OrderId, request.OrderItemId, request.Note);
                _state.ReportEvent(event_);
            }
        }

        public void SplitOrderItem(SplitOrderItemRequest request)
        {
            lock (_state.LockObject)
            {
                new SplitOrderItemValidator(request.TerminalId, request.EmployeeId, request.OrderId, request.OrderItemId, request.Quantity, _settings,
                    _state).Execute();

                // The approver employee reaches the event, but it is not one of the validator's
                // inputs.
                var event_ = new OrderItemSplitEvent(request.TerminalId, request.EmployeeId, request.ApproverEmployeeId, request.OrderId, request.OrderItemId,
                    request.Quantity);
                _state.ReportEvent(event_);
            }
        }

        public void SubstituteComboComponent(SubstituteComboComponentRequest request)
        {
            // The detail is read before the lock is taken, but it is used only inside it.
            var detail = request.NewItemDetail;

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                if (order.GetOrderItemById(request.OriginalOrderItemId, _state.CurrentStateVersion) == null)
                    throw new OrderItemNotFoundException();

                // The detail's SpecialMessage becomes the new item's note.
                OrderItem orderItem = CreateOrderItem(order, detail.ItemId, detail.Quantity, detail.Price, detail.Description, detail.SpecialMessage, detail.Person,
                    detail.CardNumber, detail.Modifiers, detail.DeferredModifiers, detail.MenuItemId);
                orderItem.Units = detail.Units;
                orderItem.CompositeOrderItemId = detail.CompositeOrderItemId;
                orderItem.CompositeComponentId = detail.CompositeComponentId;

                var deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
                if (_settings.Options.Ordering.AllowDeferredModifiers)
                {
                    // Deferred modifiers are worked out for the new item from its own modifiers.
                    CreateDeferredModifiers(order, orderItem, orderItem.Modifiers, deferredModifiersByOrderItem);
                }

                var event_ = new SubstituteComboComponentEvent(request.OrderId, GetFirstNormalOrderNumber(order), request.OriginalOrderItemId, orderItem,
                    deferredModifiersByOrderItem);
                _state.ReportEvent(event_);
            }
        }

        public void TransferItems(TransferItemsRequest request)
        {
            lock (_state.LockObject)
            {
                // Both orders must be open, and every item is checked before the event.
                Order fromOrder = _state.GetOpenOrder(request.FromOrderId);
                // Called only to check the target order; its result is not used.
                _state.GetOpenOrder(request.ToOrderId);

                foreach (int orderItemId in request.OrderItemIds)
                {
                    // Items are looked up only in the source order.
                    if (fromOrder.GetOrderItemById(orderItemId, _state.CurrentStateVersion) == null)
                        throw new OrderItemNotFoundException();
                }

                var event_ = new TransferItemsEvent(request.FromOrderId, request.ToOrderId, request.OrderItemIds);
                _state.ReportEvent(event_);
            }
        }

        public void UnBumpItem(UnBumpItemRequest request)
        {
            lock (_state.LockObject)
            {
                IKitchenQueueState queueState = _state.GetKitchenQueueState(request.KitchenQueueId);
                if (queueState == null)
                    throw new InvalidKitchenQueueException();

                // The item bumped last from the queue comes back; with none bumped there is
                // nothing to unbump.
                KitchenOrderItem item = _state.GetLastBumpedItem(request.KitchenQueueId);
                // With nothing bumped, the method returns without reporting an event.
                if (item == null)
                    return;

                // The kitchen order is searched for only within the same queue the item was bumped
                // from.
                var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(item.KitchenOrderId);
                if (kitchenOrder == null)
                    throw new InvalidKitchenOrderException(item.KitchenOrderId);

                var event_ = new UnBumpItemEvent(request.KitchenQueueId, kitchenOrder.Id, kitchenOrder.OrderId, item.Id);
                _state.ReportEvent(event_);
            }
        }

        public void UpdateItemAvailability(UpdateItemAvailabilityRequest request)
        {
            lock (_state.LockObject)
            {
                foreach (var detail in request.Details)
                {
                    // Only a null lookup rejects an item, so a deleted item still passes, unlike
                    // in CreateOrderItem.
                    if (_settings.Items.GetById(detail.ItemId) == null)
                        throw new InvalidItemException(detail.ItemId);
                }

                var event_ = new UpdateItemAvailabilityEvent(request.Details);
                _state.ReportEvent(event_);
            }
        }

        public void VoidItems(VoidItemsRequest request)
        {
            lock (_state.LockObject)
            {
                _state.GetOpenOrder(request.OrderId);

                // Every item is checked before the event; an item voided already rejects the whole
                // request. An unsent item is deleted by the void.
                foreach (int orderItemId in request.OrderItemIds)
                {
                    // Each id is checked against the current state, so an id that is not voided
                    // passes every time it repeats in the list.
                    if (_stateValidator.GetValidOrderItem(request.OrderId, orderItemId).Voided)
                        throw new StateValidationException(StateValidationErrorCode.OrderItemIsVoided);
                }

                var event_ = new VoidItemsEvent(request.OrderId, request.VoidReasonId, request.ApproverEmployeeId, request.OrderItemIds,
                    request.OrderItemAdditionalDataChanges);
                _state.ReportEvent(event_);
            }
        }
    }
}
