/*
 * Turns ordering requests from in-store clients into state events: tabs and tables, combos, gift
 * cards, items and modifiers, station and cash drawer actions, kitchen recall, item release, and
 * removal of discounts and donations. Each method copies the fields it needs from the request,
 * takes `_state.LockObject`, checks the request against `_settings` and the live `_state`, and
 * then hands exactly one event to `_state.ReportEvent`. Every check runs before that event is
 * built, so a failing check throws and no event is reported. The ordering methods hand out new
 * entry ids by counting up from the order's `NextUniqueId`, and the replies return those ids.
 */
using System;
using System.Collections.Generic;

using Syrator;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Pos.Clients;
using Pos.Exceptions;
using Pos.Ordering;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting.RequestHandlers;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientService.Hosting
{
    public partial class RequestProcessor
    {
        /// <summary>
        /// Opens a tab for `request.PartyId`. The employee must exist in state and the terminal
        /// must be a configured `RegisterTerminal`, or an exception is thrown. The reply echoes the
        /// party id from the request.
        /// </summary>
        public NewTabReply NewTab(NewTabRequest request)
        {
            var terminalId = request.TerminalId;
            var employeeId = request.EmployeeId;
            var partyId = request.PartyId;
            var name = request.Name;
            var guestCount = request.GuestCount;

            lock (_state.LockObject)
            {
                var employeeState = _state.GetEmployeeState(employeeId) ?? throw new InvalidEmployeeException();
                // Employee id 0 is never treated as training, so `IsEmployeeTraining` is only
                // asked about nonzero ids.
                var isTrainingMode = employeeId != 0 && _state.IsEmployeeTraining(employeeId);

                var terminal = (RegisterTerminal)_settings.Terminals.GetById(terminalId);
                if (terminal == null)
                    throw new InvalidTerminalException();
                // Chooses the tab's destination. It is the current job's `LimitedDestinationId`
                // when the employee is clocked into a job and that value is nonzero; otherwise it
                // is the terminal's `DestinationId`. For example, a job limited to destination 3
                // gives 3, while a job with 0 on a terminal set to 5 gives 5.
                var limitedDestinationId = 0;
                
                if(employeeState.CurrentJob != null)
                limitedDestinationId = _settings.Jobs.GetById(employeeState.CurrentJob.JobId).LimitedDestinationId;
                if (limitedDestinationId == 0)
                {
                    limitedDestinationId = terminal.DestinationId;
                }
                var tabEvent = new NewTabEvent(request.OrderGuid, partyId, name, guestCount, limitedDestinationId, isTrainingMode);
                _state.ReportEvent(tabEvent);
            }

            return new NewTabReply(partyId);
        }

        /// <summary>
        /// Only the cash drawer id is checked against settings. The terminal and employee ids are
        /// read but not validated, and the event carries only the drawer and the approver.
        /// </summary>
        public void OpenCashDrawer(OpenCashDrawerRequest request)
        {
            var terminalId = request.TerminalId;
            var employeeId = request.EmployeeId;
            var cashDrawerId = request.CashDrawerId;
            var approverId = request.ApproverEmployeeId;


            lock (_state.LockObject)
            {
                if (_settings.CashDrawers.GetById(cashDrawerId) == null)
                    throw new InvalidCashDrawerException();
                var event_ = new OpenCashDrawerEvent(cashDrawerId, approverId);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Every station in the list must exist and be closed before the single `OpenStationsEvent`
        /// is reported. One unknown or already open station throws, and none of the stations are
        /// opened.
        /// </summary>
        public void OpenStations(OpenStationsRequest request)
        {
            var stationIds = request.StationIds;

            lock (_state.LockObject)
            {
                foreach (var stationId in stationIds)
                {
                    StationState stationState = _state.GetStationState(stationId);
                    if (stationState == null)
                        throw new InvalidStationException();

                    if (stationState.IsOpen)
                        throw new StationOpenException();
                }

                var event_ = new OpenStationsEvent(stationIds);
                _state.ReportEvent(event_);
            }
        }


        /// <summary>
        /// Opens a configured table for a party. It checks that any tables exist, that this table
        /// is known, and that it is not already `Opened`. The destination is chosen the same way as
        /// in `NewTab`. The event carries the table's configured `Id` and `Name`, not names from
        /// the request.
        /// </summary>
        public OpenTabReply OpenTable(OpenTableRequest request)
        {
            var terminalId = request.TerminalId;
            var employeeId = request.EmployeeId;
            var tableId = request.TableNumber;
            var partyId = request.PartyId;
            var guestCount = request.GuestCount;
            var tableType = request.TableType;
            var tabName = request.TabName;

            lock (_state.LockObject)
            {
                // A store with no tables configured gets `NoTablesExistException` rather than the
                // more general `InvalidTableException`.
                if (_settings.Tables.Count <= 0)
                    throw new NoTablesExistException();

                var table = _settings.Tables.GetById(tableId);
                if (table == null)
                    throw new InvalidTableException();

                if (_state.GetTableState(tableId).Status == TableStatus.Opened)
                    throw new TableOpenException();

                var employeeState = _state.GetEmployeeState(employeeId);
                // The job's `LimitedDestinationId` wins when nonzero; 0 falls back to the
                // terminal's `DestinationId`.
                var limitedDestinationId = 0;
                if (employeeState.CurrentJob != null)
                {
                    limitedDestinationId = _settings.Jobs.GetById(employeeState.CurrentJob.JobId).LimitedDestinationId;
                }
                if (limitedDestinationId == 0)
                {
                    var terminal = (RegisterTerminal)_settings.Terminals.GetById(terminalId);
                    limitedDestinationId = terminal.DestinationId;
                }
                

                var tableEvent = new OpenTableEvent(partyId, table.Id, limitedDestinationId, guestCount, request.OrderGuid, tableType, table.Name);
                _state.ReportEvent(tableEvent);
            }
            return new OpenTabReply(partyId);
        }

        /// <summary>
        /// Adds the request's items to an open order as one combo. It fills in each item in place,
        /// links each to the combo promotion, and returns the id given to the promotion.
        /// </summary>
        public OrderComboReply OrderCombo(OrderComboRequest request)
        {
            var orderId = request.OrderId;
            var orderItems = request.Items;
            var orderPromo = request.Promotion;

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId);
                // Ids come from a local counter that starts at the order's `NextUniqueId`. With a
                // start of 10 and two items, the items get 10 and 11 and the promotion gets 12.
                int nextUniqueId = order.NextUniqueId;

                //validate order items
                foreach (OrderItem oi in orderItems)
                {
                    Item item = _settings.Items.GetById(oi.ItemId);
                    if (item == null)
                        throw new InvalidItemException();


                    // set from item info - these are for item level printer and kds override
                    int printerGroupId = item.PrinterGroupId;
                    int revCenterId = item.RevenueCenterId;
                    // Time and day part are worked out separately for each item, from the current
                    // UTC time turned into store local time.
                    DateTime timeUtc = DateTime.UtcNow;
                    DateTime timeLocal = _settings.Options.Location.GetLocalTime(timeUtc);
                    int curDayPartId = _settings.DayParts.GetDayPartForTime(timeLocal);

                    oi.OrderId = orderId;
                    // Combo members always have quantity 1 and no delay, whatever the client sent.
                    oi.Quantity = 1;
                    oi.Id = nextUniqueId++;
                    oi.PrinterGroupId = printerGroupId;
                    oi.OrderTime = timeUtc;
                    oi.DayPartId = curDayPartId;
                    oi.RevenueCenterId = revCenterId;
                    oi.DelayMinutes = 0;

                    foreach (OrderItemModifier orderModifier in oi.Modifiers)
                    {
                        // Modifiers sent with the item are re-parented onto the id just given to
                        // it.
                        orderModifier.ParentEntryId = oi.Id;
                    }

                    // The promotion collects the id of every member item, in request order.
                    orderPromo.OrderItemIds.Add(oi.Id);
                }

                // generate combo promotion id
                orderPromo.Id = nextUniqueId++;

                var event_ = new OrderComboEvent(orderId, GetFirstNormalOrderNumber(order), orderItems, orderPromo);
                // The promotion's `CreatedTime` is set from the event's `Created` stamp so that
                // both carry the same time.
                orderPromo.CreatedTime = event_.Created;

                _state.ReportEvent(event_);

                return new OrderComboReply(orderPromo.Id);
            }
        }

        /// <summary>
        /// Adds one gift card entry to an open order. The item must exist and be flagged
        /// `IsGiftCard`. Card, CVV, security code, auth code and ref number are passed into the
        /// `OrderGiftCard` along with the request's account type and transaction number.
        /// </summary>
        public OrderGiftCardReply OrderGiftCard(OrderGiftCardRequest request)
        {
            var orderId = request.OrderId;
            var itemId = request.ItemId;
            var description = request.Description;
            var price = request.Price;
            var quantity = request.Quantity;
            var person = request.Person;
            var accountType = request.AccountType;
            var authCode = request.AuthCode;
            var refNo = request.RefNo;
            var card = request.Card;
            var cvv = request.Cvv;
            var securityCode = request.SecurityCode;
            var terminalTransactionNumber = request.TerminalTransactionNumber;
            var additionalData = request.AdditionalData;
          
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId);
                var item = _settings.Items.GetById(itemId);

                if (item == null)
                    throw new InvalidItemException();

                if (!item.IsGiftCard)
                    throw new ItemNotGiftCardException();

                var revCenterId = item.RevenueCenterId;
                var timeUtc = DateTime.UtcNow;
                var timeLocal = _settings.Options.Location.GetLocalTime(timeUtc);
                var curDayPartId = _settings.DayParts.GetDayPartForTime(timeLocal);
                // The gift card takes the order's current `NextUniqueId` as its id. The same value
                // is returned in the reply.
                var id = order.NextUniqueId;
               var event_ = new OrderGiftCardEvent(new OrderGiftCard(id,
                                                           orderId,
                                                           itemId,
                                                           price,
                                                           description,
                                                           person,
                                                           timeUtc,
                                                           curDayPartId,
                                                           revCenterId,
                                                           card,
                                                           cvv,
                                                           securityCode,
                                                           authCode,
                                                           refNo,
                                                           new OrderItemPromotions(),
                                                           additionalData),
                                                  accountType,
                                                  terminalTransactionNumber,
                                                  orderId,
                                                  GetFirstNormalOrderNumber(order)
                                                  );
                _state.ReportEvent(event_);

                return new OrderGiftCardReply(id);
            }
        }

        /// <summary>
        /// Adds items to an open order and returns their ids in request order. Each item, its
        /// modifiers and any deferred modifiers get new ids. The whole batch must pass modifier
        /// substitution checks before one `OrderItemsEvent` is reported.
        /// </summary>
        public OrderItemsReply OrderItems(OrderItemsRequest request)
        {
            var orderId = request.OrderId;
            var orderItemDetails = request.Items;
            var idList = new IdList();
            lock (_state.LockObject)
            {
                // The checks and deferred-modifier building work on `Clone()` of the open order,
                // not on the order object taken from `_state`.
                Order order = _state.GetOpenOrder(orderId).Clone();
                var orderItems = new OrderItems();
                var nextUniqueId = order.NextUniqueId;
                //List reference the deferred modifiers that need to be invalidated by an order
                DeferredModifiersByOrderItem deferredModifiersListByOrderItem = new DeferredModifiersByOrderItem();

                //validate order items
                foreach (OrderItemDetail detail in orderItemDetails)
                {
                    int itemId = detail.ItemId;
                    Item item = _settings.Items.GetById(itemId);
                    // Deleted items are rejected just like unknown ones, and the exception carries
                    // the offending item id.
                    if (item == null || item.IsDeleted)
                        throw new InvalidItemException(itemId);

                    // set from item info - these are for item level printer and kds override
                    int printerGroupId = item.PrinterGroupId;
                    int revCenterId = item.RevenueCenterId;
                    DateTime timeUtc = DateTime.UtcNow;
                    DateTime timeLocal = _settings.Options.Location.GetLocalTime(timeUtc);
                    int curDayPartId = _settings.DayParts.GetDayPartForTime(timeLocal);

                    // Printer group, revenue center, sort priority and non-revenue flag come from
                    // the configured item. Price, description, quantity and modifiers come from
                    // the request, and the destination comes from the order.
                    var orderItem = new OrderItem(nextUniqueId++, orderId, itemId, (int) detail.Quantity, detail.Price, printerGroupId, detail.Description, detail.SpecialMessage, 
                                                  detail.Person, timeUtc, curDayPartId, revCenterId, order.DestinationId, item.SortPriority, 
                                                  detail.CardNumber, detail.Modifiers, detail.DeferredModifiers, item.NonRevenueItem, 1, 0, detail.MenuItemId);
                    // New items carry the order's `Refund` flag, so items added to a refund order
                    // are marked refunded.
                    orderItem.Refunded = order.Refund;
                    orderItem.Units = detail.Units;
                    orderItem.CompositeOrderItemId = detail.CompositeOrderItemId;
                    orderItem.CompositeComponentId = detail.CompositeComponentId;

                    if (detail.AdditionalData != null)
                    {
                        orderItem.AdditionalData = new NameValuePairs(detail.AdditionalData);
                    }
                        orderItems.Add(orderItem);
                        idList.Add(orderItem.Id);

                    // The helper numbers the item's modifier tree, starting at the next free id
                    // under the item, and reports how many entries it used. If the item took id 20
                    // and the helper reports 3 entries, the next item starts at 24.
                    if (detail.Modifiers.Count > 0)
                    {
                        int numChildEntries = 0;
                        SetModifierIdsAndValidate(detail.Modifiers, nextUniqueId, orderItem.Id, ref numChildEntries);
                        nextUniqueId += numChildEntries;
                    }
                    // Deferred modifiers are only built when the ordering option allows them. They
                    // are collected per order item in one map that is passed to the event.
                    if (_settings.Options.Ordering.AllowDeferredModifiers)
                    {
                        CreateDeferredModifiers(order, orderItem, orderItem.Modifiers, deferredModifiersListByOrderItem, false);
                        int currentOrderNextUniqueId = order.NextUniqueId;
                        //For each deferred Modifier, generate a uniqueId and set the UniqueId
                        deferredModifiersListByOrderItem.ForEach(kv =>
                                                                 kv.Value.ForEach(dm => dm.Id = ++currentOrderNextUniqueId));
                    }
                }
                //validate modifier group substitution 
                var modifierSubstitutionStatus = _modifierSubstitutionValidator.ValidateModifierSubstitution(_state.CurrentStateVersion,
                                                                                                             _settings,
                                                                                                             orderItems);
                // The whole batch is checked against the current state version. A cross-group
                // substitution failure and a substitution flow failure each throw their own
                // exception type before any event is built.
                if (!modifierSubstitutionStatus.IsValid)
                {
                    if (modifierSubstitutionStatus is ModifierSubstitutionAcrossGroupsStatus acrossGroupsStatus)
                        throw new CrossGroupModifierSubstitutionException(acrossGroupsStatus);

                    if (modifierSubstitutionStatus is ModifierSubstitutionFlowStatus substitutionFlowStatus)
                        throw new ModifierSubstitutionFlowException(substitutionFlowStatus.Status);
                }

                // The event carries the first normal order number of the order, together with the
                // till number and training flag taken straight from the request.
                var event_ = new OrderItemsEvent(orderId, GetFirstNormalOrderNumber(order), orderItems, deferredModifiersListByOrderItem, request.TillNumber, request.TrainingOrder);
                _state.ReportEvent(event_);

                return new OrderItemsReply(idList);
            }
        }

        /// <summary>
        /// Adds modifiers to entries already on an open order and returns their new ids in request
        /// order. Each modifier is checked against the parent entry's modifiers plus those accepted
        /// earlier in the same request. Deferred modifiers are rebuilt at the end when the option
        /// is on.
        /// </summary>
        public OrderModifiersReply OrderModifiers(OrderModifiersRequest request)
        {
            var orderId = request.OrderId;
            var modifierDetails = request.Modifiers;
            var idList = new IdList();

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId).Clone();
                var orderModifiers = new OrderItemModifiers();
                int nextUniqueId = order.NextUniqueId;

                //List to contains the deferred Modifier to be invalided by the Append Order Item Modifier
                DeferredModifiersByOrderItem deferredModifiersListByOrderItem = new DeferredModifiersByOrderItem();
                OrderItem orderItem = null;
                // `lastOrderItem` is cloned once, from the first detail's parent entry. Each
                // accepted modifier is then appended to it, so later checks and levels see the
                // modifiers added earlier in this request.
                var lastOrderItem = (OrderItem)null;

                var modifierComponentsOnOrderItem = new OrderItemModifiers();

                foreach (OrderModifierDetail orderModifierDetail in modifierDetails)
                {
                    var modifierItem = _settings.Items.GetById(orderModifierDetail.ItemId);

                    if (modifierItem == null)
                        throw new InvalidItemException();

                    // The parent is looked up at the current state version and must be an order
                    // item on this order; otherwise `InvalidParentItemException` is thrown.
                    orderItem = (OrderItem)order.Entries.GetById(orderModifierDetail.ParentEntryId, _state.CurrentStateVersion, false);
                    if (orderItem == null)
                        throw new InvalidParentItemException();

                    if (lastOrderItem == null)
                    {
                        lastOrderItem = orderItem.Clone();
                    }

                    decimal price = orderModifierDetail.Price;
                    // The default modifier code id maps to the built-in `ModifierCode.Default`
                    // without a settings lookup. Any other id must exist in
                    // `_settings.ModifierCodes`.
                    ModifierCode modifierCode = orderModifierDetail.ModifierCodeId == ModifierCode.Default.Id
                        ? ModifierCode.Default
                        : _settings.ModifierCodes.GetById(orderModifierDetail.ModifierCodeId);
                    if (modifierCode == null)
                        throw new InvalidModifierCodeException();

                    // For a `DoubleRemoveDefault` code that is not of `Default` type, the request
                    // price is replaced with zero.
                    if ((modifierCode.ChargeType == ModCodeChargeType.DoubleRemoveDefault) && (modifierCode.Type != ModCodeType.Default))
                    {
                        price = 0.0M;
                    }

                    // `level` is the modifier's position among the modifiers already on the
                    // working copy. With 2 existing modifiers, the first new one gets level 2 and
                    // the next gets 3. `systemLevel` is one below the parent's level.
                    var level = (sbyte)lastOrderItem.Modifiers.Count;
                    var systemLevel = (sbyte)(orderItem.Level + 1);
                    var description = string.IsNullOrEmpty(orderModifierDetail.Description)
                        ? modifierItem.Name
                        : orderModifierDetail.Description;
                    var modifier = new OrderItemModifier(orderId,
                                                         modifierItem.Id,
                                                         nextUniqueId++,
                                                         orderModifierDetail.ParentEntryId,
                                                         orderModifierDetail.ModifierGroupId,
                                                         level,
                                                         modifierCode.Id,
                                                         systemLevel,
                                                         modifierItem.SortPriority,
                                                         description,
                                                         price,
                                                         modifierItem.IsExceptionMod,
                                                         orderItem.Refunded,
                                                         modifierItem.NonRevenueItem);

                    // Each modifier is checked on its own against the working copy. Only a
                    // modifier whose status is valid is appended to `lastOrderItem` for the checks
                    // that follow.
                    var status = _modifierSubstitutionValidator.ValidateModifierSubstitution(_state.CurrentStateVersion,
                                                                                             _settings,
                                                                                             lastOrderItem,
                                                                                             modifier);
                    if (!status.IsValid)
                    {
                        if (status is ModifierSubstitutionAcrossGroupsStatus acrossGroupsStatus)
                            throw new CrossGroupModifierSubstitutionException(acrossGroupsStatus);
                        if (status is ModifierSubstitutionFlowStatus substitutionFlowStatus)
                            throw new ModifierSubstitutionFlowException(substitutionFlowStatus.Status);
                    }
                    else
                    {
                        lastOrderItem.Modifiers.Add(modifier);
                    }

                    orderModifiers.Add(modifier);
                    idList.Add(modifier.Id);

                    // Text modifiers nested in the detail are re-parented to the new modifier's id
                    // and attached to it as its `Modifiers`.
                    foreach (OrderItemModifier textOrderModifier in orderModifierDetail.Modifiers)
                    {
                        textOrderModifier.ParentEntryId = modifier.Id;
                    }
                    modifier.Modifiers = orderModifierDetail.Modifiers;

                    if (orderModifierDetail.Modifiers.Count > 0)
                    {
                        int numChildEntries = 0;
                        // Child ids continue from the shared counter, so the next detail's
                        // modifier starts after the last child id used here.
                        SetModifierIdsAndValidate(orderModifierDetail.Modifiers,
                                                  nextUniqueId,
                                                  0,
                                                  ref numChildEntries);
                        nextUniqueId += numChildEntries;
                    }

                    if (_settings.Options.Ordering.AllowDeferredModifiers)
                    {
                        modifierComponentsOnOrderItem.Add(modifier);
                    }
                }
                // The new modifiers are combined with the modifiers already on the parent entry,
                // and one deferred-modifier build is run for that entry.
                if (_settings.Options.Ordering.AllowDeferredModifiers)
                {
                    // Make deferred modifiers from the new modifiers together with those already on the order item
                    modifierComponentsOnOrderItem.AddRange(orderItem.Modifiers);
                    CreateDeferredModifiers(order, orderItem, modifierComponentsOnOrderItem, deferredModifiersListByOrderItem, false);
                }
                

                OrderModifiersEvent event_ = new OrderModifiersEvent(orderId, orderModifiers, deferredModifiersListByOrderItem);
                _state.ReportEvent(event_);

                return new OrderModifiersReply(idList);
            }
        }

        /// <summary>
        /// Reports a confirmation display override built from the claimable and claimed terminal
        /// models in the request.
        /// </summary>
        public void OverrideOrderConfirmationDisplay(OverrideOrderConfirmationDisplayRequest request)
        {
            lock (_state.LockObject)
            {
                var event_ = new OverrideOrderConfirmationDisplayEvent();

                // A null list in the request is skipped, so the event is still reported, carrying
                // no models of that kind from the request.
                if (request.OrderConfirmationDisplaysClaimableTerminalModels != null)
                    event_.OrderConfirmationDisplaysClaimableTerminalModels.AddRange(
                        request.OrderConfirmationDisplaysClaimableTerminalModels);

                if (request.OrderConfirmationDisplaysClaimedTerminalModels != null)
                    event_.OrderConfirmationDisplaysClaimedTerminalModels.AddRange(
                        request.OrderConfirmationDisplaysClaimedTerminalModels);

                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Looks the order up in `_state.Orders` and passes its `Closed` flag to the print event.
        /// An unknown id throws `InvalidOrderException`.
        /// </summary>
        public void PrintOrder(PrintOrderRequest request)
        {
            var orderId = request.OrderId;

            lock (_state.LockObject)
            {
                var order = _state.Orders.GetById(orderId);
                if (order == null)
                    throw new InvalidOrderException();

                var event_ = new PrintOrderEvent(orderId, order.Closed);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Reports the request's future-date order as a clone, then tells the host the order's
        /// future-date status.
        /// </summary>
        public void ProcessFutureDateOrder(ProcessFutureDateOrderRequest request)
        {
            var order = request.Order;

            lock (_state.LockObject)
            {
                var event_ = new ProcessFutureDateOrderEvent(order.Clone());
                _state.ReportEvent(event_);
                // The order is read again from state by id, so the status sent to the host is the
                // one held in `_state` after reporting, stamped with the event's `Created` time.
                order = _state.Orders.GetById(order.Id);
                _state.Host.UpdateFutureDateOrderStatus(_settings.LocationId, order.Id, order.FutureOrder.FutureDateStatus, event_.Created);
            }
        }

        /// <summary>
        /// Moves a cash drawer from one employee to another. Both employees are validated and the
        /// handler runs before the event is reported, so an exception from any of these steps stops
        /// before the event.
        /// </summary>
        public void ReassignCashDrawer(ReassignCashDrawerRequest request)
        {
            lock (_state.LockObject)
            {
                _stateValidator.ValidateEmployee(request.OriginalEmployeeId);
                _stateValidator.ValidateEmployee(request.NewEmployeeId);



                var requestHandler = _requestHandlerFactory.CreateReassignCashDrawerRequestHandler(request.CashDrawerId,
                                                                                                    request.OriginalEmployeeId,
                                                                                                    request.NewEmployeeId,
                                                                                                    request.TillNumber);
                requestHandler.Execute();

                var event_ = new ReassignCashDrawerEvent(request.TillNumber,
                                                         request.OriginalEmployeeId,
                                                         request.NewEmployeeId,
                                                         request.CashDrawerId);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Recalls a kitchen order from a kitchen queue. Both the queue and the kitchen order must
        /// exist, or an exception is thrown.
        /// </summary>
        public void RecallKitchenOrder(RecallKitchenOrderRequest request)
        {
            var terminalId = request.TerminalId;
            var kitchenQueueId = request.KitchenQueueId;
            var kitchenOrderId = request.KitchenOrderId;

            lock (_state.LockObject)
            {
                IKitchenQueueState queueState = _state.GetKitchenQueueState(kitchenQueueId);
                if (queueState == null)
                    throw new InvalidKitchenQueueException();

                KitchenOrder kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(kitchenOrderId);
                if (kitchenOrder == null)
                    throw new InvalidKitchenOrderException(kitchenOrderId);

                // The kitchen order id and the order id are taken from the found kitchen order,
                // not from the request.
                var event_ = new RecallKitchenOrderEvent(kitchenQueueId,
                                                         kitchenOrder.Id,
                                                         kitchenOrder.OrderId,
                                                         request.LastRecallTimeWithRecallLastBumpedBehavior);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Releases held items on an order. The items come either from the request's list or, with
        /// `AllItems`, from every held item on the order.
        /// </summary>
        public void ReleaseItems(ReleaseItemsRequest request)
        {
            int employeeId = request.InvokedByEmployeeId;
            long orderId = request.OrderId;
            bool allItems = request.AllItems;
            var itemIdList = request.OrderItemIds;
            bool sendOnRelease = request.SendOnRelease;

            lock (_state.LockObject)
            {
                Order currOrder = _state.Orders.GetById(orderId);
                if (currOrder == null)
                    throw new InvalidOrderException();

                // With `AllItems`, the request's id list is replaced by the items that are held
                // and not cleared, deleted or voided. An order with no such items yields an empty
                // list, which is still reported.
                if (allItems)
                {
                    itemIdList = new IdList();
                    foreach (OrderItem item in currOrder.Entries.Items)
                    {
                        if (!item.Cleared && !item.Deleted && !item.Voided && item.Held)
                            itemIdList.Add(item.Id);
                    }
                }
                else
                {
                    //Validate that each Item is actually held
                    foreach (int id in itemIdList)
                    {
                        // Every listed id must be an order item at the current state version and
                        // must be held. One failing id throws, and nothing is released.
                        var orderItem = (OrderItem)currOrder.Entries.GetById(id, _state.CurrentStateVersion, false);
                        if (orderItem == null)
                        {
                            throw new OrderItemNotFoundException();
                        }
                        if (!orderItem.Held)
                        {
                            throw new ItemNotHeldException();
                        }
                    }
                }


                var event_ = new ReleaseItemsEvent(employeeId, orderId, itemIdList, sendOnRelease);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Removes discounts from an open order. Each id must be a discount on the order that is
        /// not system-sourced (loyalty awards excepted) and whose discount definition still exists
        /// in settings.
        /// </summary>
        public void RemoveDiscounts(RemoveDiscountsRequest request)
        {
            var orderId = request.OrderId;
            var discountIds = request.DiscountIds;
            lock (_state.LockObject)
            {
                var order = _state.GetOpenOrder(orderId);

                foreach (int discountId in discountIds)
                {
                    var orderDiscount = order.Discounts.GetById(discountId);
                    if (orderDiscount == null)
                        throw new OrderDiscountNotFoundException();

                    // System-sourced discounts cannot be removed by hand. Loyalty award
                    // discounts, which the loyalty providers remove, are the one exception.
                    if (DiscountHelper.IsSystemSource(orderDiscount.Source) && orderDiscount.Source != DiscountSource.LoyaltyAward)
                        throw new CannotRemoveSystemDiscountException();

                    // The discount definition is looked up by the order discount's `DiscountId`,
                    // not by the order discount's own id.
                    if (_settings.Discounts.GetById(orderDiscount.DiscountId) == null)
                        throw new InvalidDiscountException();
                }

                // The event is only reported after every id has passed, so one failing id removes
                // none of them.
                var event_ = new RemoveDiscountsEvent(orderId, discountIds);
                _state.ReportEvent(event_);
            }
        }

        /// <summary>
        /// Removes donations from an open order. Each donation must exist on the order, must not be
        /// system applied, and must point to a charity still in settings. All ids are checked
        /// before one event is reported.
        /// </summary>
        public void RemoveDonations(RemoveDonationsRequest request)
        {
            var orderId = request.OrderId;
            var approverEmployeeId = request.ApproverEmployeeId;
            var donationIds = request.DonationIds;

            lock (_state.LockObject)
            {
                var order = _state.GetOpenOrder(orderId);

                foreach (int donationId in donationIds)
                {
                    var orderDonation = order.Donations.GetById(donationId);
                    if (orderDonation == null)
                        throw new OrderDonationNotFoundException();

                    // Donations flagged `IsSystemApplied` cannot be removed through this request,
                    // and one such donation fails the whole removal.
                    if (orderDonation.IsSystemApplied)
                        throw new CannotRemoveSystemDonationException();

                    if (_settings.Charities.GetById(orderDonation.CharityId) == null)
                        throw new InvalidCharityException();
                }

                var event_ = new RemoveDonationsEvent(orderId, approverEmployeeId, donationIds);
                _state.ReportEvent(event_);
            }
        }
    }
}
