/*
 * Request handlers validate client requests against the shared runtime state (`_state`) and the
 * configured settings (`_settings`), then record the outcome by building an event and passing it
 * to `_state.ReportEvent`. Most handlers copy the request fields first and then do all lookups,
 * checks and the report while holding `_state.LockObject`, so validation and reporting see one
 * consistent state. Invalid input usually stops a handler with a domain exception before any event
 * is reported. Some handlers also return a reply carrying an id. Private helpers supply till
 * numbers, logging that tolerates a missing logger, and the rule that stops modifiers being
 * removed from sent items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Pos.Clients;
using Pos.Credit;
using Pos.Exceptions;
using Pos.Extensions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Utilities;
using Pos.Security;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.TillManagement;
using Pos.State.Validation;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;

namespace Pos.InStoreClientService.Hosting
{
    public partial class RequestProcessor
    {
        /// <summary>
        /// Reports a fire event for one kitchen order item on the current kitchen terminal. The
        /// order id is filled in only once the whole chain resolves: terminal state, then queue,
        /// then kitchen order, then order, then item.
        /// </summary>
        public void FireItem(FireItemRequest request)
        {
            int kitchenOrderId = request.KitchenOrderId;
            int orderItemId = request.OrderItemId;

            lock (_state.LockObject)
            {
                // A direct cast, so a terminal state of another type throws InvalidCastException,
                // while a null result passes through to the null check below.
                var terminalState = (KitchenTerminalState)_state.GetTerminalState(_state.CurrentTerminalId);
                // Fallback event with order id 0. The lookup failures below still report it, so
                // the kitchen order id and item id go out even when the order cannot be resolved.
                var firedItem = new FireItemEvent(orderItemId: request.OrderItemId, orderId: 0, kitchenOrderId: request.KitchenOrderId);

                // Only this failure returns without reporting anything, because there is no queue
                // to resolve the order through.
                if (terminalState == null)
                {
                    _logger.LogWarning($"Unable to process FireItemRequest. Terminal state null for {_state.CurrentTerminalId}");
                    return;
                }
                var queueState = _state.GetKitchenQueueState(terminalState.UseQueueId);
                if (queueState == null)
                {
                    _logger.LogWarning($"Unable to process FireItemRequest. Queue state null for {terminalState.UseQueueId}");
                    _state.ReportEvent(firedItem);
                    return;
                }
                var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(kitchenOrderId);
                if (kitchenOrder == null)
                {
                    _logger.LogWarning($"Unable to process FireItemRequest. Kitchen Order null for {kitchenOrderId}. Reporting anyways.");
                    _state.ReportEvent(firedItem);
                    return;
                }

                // A kitchen order that has not been sent is ignored silently: no log and no event.
                if (!kitchenOrder.IsSent)
                {
                    return;
                }

                var order = _state.Orders.GetById(kitchenOrder.OrderId);

                if (order == null)
                {
                    _logger.LogWarning($"Unable to process FireItemRequest. " +
                                       $"Order null for {kitchenOrder.OrderId}. Reporting anyways.");
                    _state.ReportEvent(firedItem);
                    return;
                }

                var orderItem = order.GetOrderItemBaseById(orderItemId, _state.CurrentStateVersion);
                if (orderItem == null)
                {
                    _logger.LogWarning($"Unable to process FireItemRequest. Order item null for {orderItemId}. Reporting anyways.");
                    _state.ReportEvent(firedItem);
                    return;
                }

                // Everything resolved, so the event is rebuilt with the real kitchen order id and
                // order id in place of the fallback's 0.
                firedItem = new FireItemEvent(kitchenOrderId: kitchenOrder.Id, orderId: kitchenOrder.OrderId, orderItemId: orderItemId);
                _state.ReportEvent(firedItem);
            }
        }

        /// <summary>
        /// Works out the next till number for this host's terminal from the till numbers already
        /// present in state. Source id 0 maps to terminal number 0; any other id is looked up in
        /// the settings terminals.
        /// </summary>
        private int GenerateTillNumber()
        {
            int terminalNumber = (_state.Host.SourceId == 0) ? (0) : (_settings.Terminals[_state.Host.SourceId].Number);
            // The helper takes a short, so a terminal number above 32,767 is rejected rather than
            // allowed to wrap on the cast.
            if (terminalNumber > Int16.MaxValue)
                throw new InvalidOperationException("Terminal number can't be larger than 32,767");
            short terminalNumberShort = (short)terminalNumber;
            return TillHelper.GenerateNextTillNumber(terminalNumberShort, _state.Tills.Values.Select(i => i.Number));
        }

        /// <summary>
        /// Passes the location and target employee straight to the host and wraps the fingerprint
        /// data in a reply. It takes no lock.
        /// </summary>
        public GetEmployeeFingerprintReply GetEmployeeFingerprint(GetEmployeeFingerprintRequest request)
        {
             return new GetEmployeeFingerprintReply(
                 _state.Host.GetEmployeeFingerprintData(
                     request.LocationId, 
                     request.TargetEmployeeId));
        }
        
        public GetFeatureFlagsReply GetFeatureFlags(GetFeatureFlagsRequest request)
        {
            // The null-conditional invoke gives null both when no group id delegate is set and
            // when the delegate returns no value; either case ends in the ArgumentException below.
            var groupId = _groupId?.Invoke();
            if (!groupId.HasValue)
            {
                throw new ArgumentException($"GroupId is not specified in {nameof(RequestProcessor)}");
            }

            // Queries all flags for the group and the request's location, then converts them to
            // the POS flag form for the reply.
            return new GetFeatureFlagsReply(
                FeatureFlagsServiceFactory.Value.CreateFeatureFlagQueryService(groupId.Value, request.LocationId).GetAll().ToPosFeatureFlags());
        }

        public void HangupCall(HangupCallRequest request)
        {
            int lineNumber = request.LineNumber;

            lock (_state.LockObject)
            {
                // The line lookup runs under the lock before the hang-up event is reported; its
                // return value is not used.
                _state.PhoneLines.GetByNumber(lineNumber);

                HangupCallEvent hangupCall = new HangupCallEvent(lineNumber);
                _state.ReportEvent(hangupCall);
            }
        }

        public void HoldCall(HoldCallRequest request)
        {
            int lineNumber = request.LineNumber;

            lock (_state.LockObject)
            {
                PhoneLine line = _state.PhoneLines.GetByNumber(lineNumber);

                // Holding an already held line is rejected instead of reporting a second hold.
                if (line.IsHeld)
                    throw new LineAlreadyHeldException();

                HoldCallEvent holdCall = new HoldCallEvent(lineNumber);
                _state.ReportEvent(holdCall);
            }
        }

        /// <summary>
        /// Holds a set of unsent items on an open order for the given number of minutes.
        /// </summary>
        public void HoldItems(HoldItemsRequest request)
        {
            long orderId = request.OrderId;
            IdList orderItemIds = request.OrderItemIds;
            byte minutes = request.Minutes;

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId);

                // Every id is checked before any event is reported, so one missing, sent or
                // already held item rejects the whole request and nothing is held. An empty id
                // list passes and reports an event with no items.
                foreach (int orderItemId in orderItemIds)
                {
                    // Modifiers are not searched here, and the direct cast throws
                    // InvalidCastException if the id matches an entry of another type.
                    OrderItem orderItem =
                        (OrderItem)order.Entries.GetById(orderItemId, _state.CurrentStateVersion, checkModifiers: false);

                    if (orderItem == null)
                        throw new OrderItemNotFoundException();

                    if (orderItem.Sent)
                        throw new ItemSentException();

                    if (orderItem.Held)
                        throw new ItemAlreadyHeldException();
                }

                var evt = new HoldItemsEvent(orderId, orderItemIds, minutes);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Debug-level counterpart of LogError; the exception is attached only when one is given.
        /// </summary>
        private void LogDiagnostic(string message, Exception exception = null)
        {
            //For testing environment there will be no logger assigned
            if (_logger == null)
                return;

            if (exception == null)
            {
                _logger.LogDebug(message);
                return;
            }

            _logger.LogDebug(exception, message);
        }

        /// <summary>
        /// Writes an error through the logger, attaching the exception only when one is given.
        /// </summary>
        private void LogError(string message, Exception exception = null)
        {
            //For testing environment there will be no logger assigned
            if (_logger == null)
                return;

            if (exception == null)
            {
                _logger.LogError(message);
                return;
            }

            _logger.LogError(exception, message);
        }

        /// <summary>
        /// Authenticates or logs in an employee through LoginEmployeeTask. The callback for finding
        /// a duplicate terminal is handed to the task unchanged.
        /// </summary>
        public LoginResult Login(LoginRequest request, Func<int, int> getDuplicateTerminalFunc)
        {
            Guid locationId = request.LocationId;
            int terminalId = request.TerminalId;
            LoginType loginType = request.Type;
            byte[] credentials = request.Credentials;
            bool authenticateOnly = request.AuthenticateOnly;

            LoginEmployeeTask loginTask;
            // The task runs under the state lock because it is given the shared state. The reply
            // is built after the lock is released, from properties the task set.
            lock(_state.LockObject)
            {
                loginTask = new LoginEmployeeTask(locationId, terminalId, loginType, credentials, authenticateOnly, getDuplicateTerminalFunc, _state, _settings);
                loginTask.Execute();
            }

            // A task that ends without an employee id reports 0; the last reply field is always 0
            // here.
            return new LoginResult(loginTask.Status, loginTask.RequireFingerprintConsent, loginTask.EmployeeId ?? 0, 0);
        }
        
        public void Logout(LogoutRequest request)
        {
            int employeeId = request.EmployeeId;

            lock (_state.LockObject)
            {
                // The employee must exist in the configured settings; their current state is not
                // checked before the logout event.
                Employee employee = _settings.Employees.GetById(employeeId);
                if (employee == null)
                    throw new InvalidEmployeeException();

                var evt = new LogoutEvent(employeeId);
                _state.ReportEvent(evt);
            }
        }


        /// <summary>
        /// Turns a configured cash drawer into a public drawer with the given starting bank,
        /// opening a new till number for it.
        /// </summary>
        public void MakeCashDrawerPublic(MakeCashDrawerPublicRequest request)
        {
            int cashDrawerId = request.CashDrawerId;
            decimal startingBank = request.StartingBank;


            lock (_state.LockObject)
            {
                CashDrawer cashDrawer = _settings.CashDrawers.GetById(cashDrawerId);

                if (cashDrawer == null)
                    throw new InvalidCashDrawerException();

                // Drawer assignment is verified before the till number is generated, so a failed
                // check reports nothing.
                _state.VerifyDrawerAssignmentValid(cashDrawerId, true, 0, request.CashDrawersTerminalId);

                // The till number is generated inside the lock from the tills present now, so the
                // number chosen and the event that uses it belong to the same state.
                MakeCashDrawerPublicEvent evt = new MakeCashDrawerPublicEvent(GenerateTillNumber(), cashDrawerId, startingBank);
                SetEventContext(evt, request);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Builds a combo from component items on an order. Deferred modifiers are prepared, the
        /// handler executes, the composite item is stamped, and one ComboMadeEvent carries all of
        /// it.
        /// </summary>
        public void MakeCombo(MakeComboRequest request)
        {
            // The order is read before the lock is taken.
            Order order = _state.Orders.GetById(request.OrderId);

            lock (this._state.LockObject)
            {
                DeferredModifiersByOrderItem deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();

                // Items are grouped by item id, and only the first request in each group gets
                // deferred modifiers, built from an empty modifier set with the flag set to true.
                // Example: components with item ids 5, 5 and 8 produce two calls, one for 5 and
                // one for 8.
                foreach (var itemRequests in request.ComponentItems.GroupBy(x => x.ItemId))
                {
                    if (_settings.Options.Ordering.AllowDeferredModifiers)
                    {
                        this.CreateDeferredModifiers(order, itemRequests.First(), new OrderItemModifiers(), deferredModifiersByOrderItem, true);
                    }
                }

                // The handler executes before the composite item is checked below, so an invalid
                // composite item throws after the handler has run.
                MakeComboRequestHandler handler = new MakeComboRequestHandler(request.TerminalId, request.EmployeeId, request.OrderId, request.ComponentItems, this._state, this._settings);
                handler.Execute();

                OrderItem compositeItem = request.CompositeItem;
                Item item = this._settings.Items.GetById(compositeItem.ItemId);
                if (item == null || item.IsDeleted)
                {
                    throw new InvalidItemException(compositeItem.ItemId);
                }

                // The composite item takes its printer group and revenue center from the
                // configured item, not from the request.
                compositeItem.PrinterGroupId = item.PrinterGroupId;
                compositeItem.RevenueCenterId = item.RevenueCenterId;

                // The day part comes from the location's local time at the moment of the request,
                // not from UTC.
                DateTime localTime = this._settings.Options.Location.GetLocalTime(DateTime.UtcNow);
                compositeItem.DayPartId = this._settings.DayParts.GetDayPartForTime(localTime);

                var comboMadeEvt = new ComboMadeEvent(request.TerminalId, request.EmployeeId, request.OrderId, compositeItem, request.ComponentItems, deferredModifiersByOrderItem);
                _state.ReportEvent(comboMadeEvt);
            }
        }
        
        public void ModifyOrderAdditionalData(ModifyOrderAdditionalDataRequest request)
        {
            long orderId = request.OrderId;

            lock (_state.LockObject)
            {
                // Uses the order collection directly rather than the open-order lookup; a missing
                // order throws InvalidOrderException.
                Order order = _state.Orders.GetById(orderId);
                if (order == null)
                    throw new InvalidOrderException();

                ModifyOrderAdditionalDataEvent evt;
                // Any modification type other than Clear is treated as add-or-update, and the
                // value is sent only in that case.
                if (request.ModType == ModifyOrderAdditionalDataRequest.ModificationType.Clear)
                    evt = new ModifyOrderAdditionalDataEvent(ModifyOrderAdditionalDataEvent.ModificationType.ClearAdditionalData, request.OrderId, request.Key);
                else
                    evt = new ModifyOrderAdditionalDataEvent(ModifyOrderAdditionalDataEvent.ModificationType.SetAdditionalData, request.OrderId, request.Key, request.Value);

                _state.ReportEvent(evt);
            }
        }
        
        /// <summary>
        /// Replaces the modifiers of an item or modifier on an open order. It first checks the sent
        /// rule, then validates the new modifiers, then prepares deferred modifiers and reports one
        /// event.
        /// </summary>
        public void ModifyOrderItem(ModifyOrderItemRequest request)
        {
            long orderId = request.OrderId;
            int orderItemId = request.OrderItemId;
            OrderItemModifiers modifiers = request.Modifiers;
            bool resetIds = request.ResetIds;

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId);

                OrderItemBase orderItemBase =
                    order.GetOrderItemBaseById(orderItemId, _state.CurrentStateVersion);

                if (orderItemBase == null)
                    throw new OrderItemNotFoundException();

                // The sent check uses the request's modifier count, so it runs even when the new
                // modifier list is empty.
                ModifyOrderItemSentCheck(orderItemBase, order, request.Modifiers.Count);

                if (modifiers.Count > 0)
                {
                    // Receives the next unique id from SetModifierIdsAndValidate; its value is not
                    // used after the call.
                    int newUniqueId = 0;
                    if (resetIds)
                    {
                        // When ids are reset, the new modifiers are renumbered starting from the
                        // order's next unique id, with 0 as the third argument.
                        SetModifierIdsAndValidate(modifiers, order.NextUniqueId, 0, ref newUniqueId);
                    }

                    //Restrict modifiers bound to category level
                    var substitutionValidationResult = this._modifierSubstitutionValidator.ValidateModifierSubstitution(_state.CurrentStateVersion, _settings, modifiers);
                    // Only the two result types below throw. An invalid result of any other type
                    // does not stop the request.
                    if (!substitutionValidationResult.IsValid)
                    {
                        var crossModifierValidation = substitutionValidationResult as ModifierSubstitutionAcrossGroupsStatus;
                        if (crossModifierValidation != null)
                        {
                            throw new CrossGroupModifierSubstitutionException(crossModifierValidation);
                        }

                        var modifierSubstitutionResult = substitutionValidationResult as ModifierSubstitutionFlowStatus;
                        if (modifierSubstitutionResult != null)
                        {
                            throw new ModifierSubstitutionFlowException(modifierSubstitutionResult.Status);
                        }
                    }
                }

                // Built even when deferred modifiers are disabled, so the event always carries a
                // collection, which may be empty. The false flag differs from the true that
                // MakeCombo passes.
                DeferredModifiersByOrderItem deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
                if (_settings.Options.Ordering.AllowDeferredModifiers)
                {
                    this.CreateDeferredModifiers(order, orderItemBase, modifiers, deferredModifiersByOrderItem, false);
                }

                var evt = new ModifyOrderItemEvent(orderId, orderItemId, modifiers, deferredModifiersByOrderItem);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Rejects a change that would remove modifiers from an item that has been sent and is not
        /// being edited. For a modifier, the parent item's sent and editing flags are used instead.
        /// </summary>
        private void ModifyOrderItemSentCheck(OrderItemBase orderItemBase, Order order, Int32 requestModifiersCount)
        {
            bool sentOrBeingEdited = false;
            OrderItem OrderItem = orderItemBase as OrderItem;
            if (OrderItem != null)
            {
                // Guard against editing sent items
                sentOrBeingEdited = OrderItem.Sent && !OrderItem.IsEditing;
            }
            else
            {
                OrderItemModifier orderItemModifier = orderItemBase as OrderItemModifier;
                if (orderItemModifier != null)
                {
                    // A modifier whose parent item cannot be found keeps the flag false and is
                    // never blocked.
                    OrderItem parentOrderItem = order.GetParentOrderItem(orderItemModifier, 47.01m);
                    if (parentOrderItem != null)
                    {
                        // Guard against editing sent modifier
                        sentOrBeingEdited = parentOrderItem.Sent && !parentOrderItem.IsEditing;
                    }
                }
            }

            // Only a smaller modifier count is blocked. Example: a sent item, not being edited,
            // with 3 modifiers throws for a request carrying 2, but passes for 3 or 4. An unsent
            // item or one being edited passes at any count.
            if ((orderItemBase.Modifiers.Count > requestModifiersCount) && sentOrBeingEdited)
                throw new CantRemoveModifiersForSentOrderException();
        }

        /// <summary>
        /// Moves items and gift cards from one open order to another after checking every id on the
        /// source order. A failure at any id throws before the single move event is reported.
        /// </summary>
        public void MoveItems(MoveItemsRequest request)
        {
            long fromOrderId = request.FromOrderId;
            long toOrderId = request.ToOrderId;
            IdList orderItemIds = request.OrderItemIds;
            IdList orderGiftCardIds = request.OrderGiftCardIds;
            lock (_state.LockObject)
            {
                Order fromOrder = _state.GetOpenOrder(fromOrderId);

                // The target order is looked up only so the same open-order lookup runs on it; it
                // is not used afterwards.
                Order toOrder = _state.GetOpenOrder(toOrderId);

                foreach (int orderItemId in orderItemIds)
                {
                    OrderItem orderItem = fromOrder.GetOrderItemById(orderItemId, _state.CurrentStateVersion);
                    if (orderItem == null)
                        throw new InvalidItemException();
                    // Items that are deleted, voided or cleared cannot be moved, even though the
                    // lookup still returns them.
                    if (orderItem.Deleted || orderItem.Voided || orderItem.Cleared)
                        throw new InvalidOperationException("Can't move deleted items");
                }

                foreach (int orderGiftCardId in orderGiftCardIds)
                {
                    OrderGiftCard orderGiftCard = fromOrder.GetOrderGiftCardById(orderGiftCardId, _state.CurrentStateVersion);
                    if (orderGiftCard == null)
                        throw new InvalidItemException();
                }

                MoveItemsEvent moveItemsEvent = new MoveItemsEvent(fromOrderId, toOrderId, orderItemIds, orderGiftCardIds);
                _state.ReportEvent(moveItemsEvent);
            }
        }
        
        /// <summary>
        /// Seats a party at one or more tables, provided none of the configured tables is already
        /// seated.
        /// </summary>
        public void MoveParty(MovePartyRequest request)
        {
            long partyId = request.PartyId;
            IdList tableIds = request.TableIds;

            lock (_state.LockObject)
            {
                int tableCnt = tableIds.Count;
                // An empty table list returns without an error and without an event.
                if (tableCnt <= 0)
                    return;

                int tableCapacity = 0;
                int tableMin = 0;
                // The label builds up as tables are visited. Example: for tables A, B and C it
                // goes "Tables A", then "Tables A, B", then "Tables A, B and C". A single table
                // gives "Table A".
                string tablenames = tableCnt <= 1 ? "Table" : "Tables";

                // Verify Party
                Party party = _state.Parties.GetById(partyId);
                if (party == null)
                    throw new InvalidPartyException();

                // Verify all the tables are not already seated
                int count = 0;

                foreach (int tableId in tableIds)
                {
                    Table table = _settings.Tables.GetById(tableId);
                    // Ids not found in the settings are skipped without an error, but they stay in
                    // the list sent with the event and still advance the counter.
                    if (table != null)
                    {
                        TableState tableState = _state.GetTableState(tableId);
                        if (tableState.IsSeated)
                        {
                            throw new TableAlreadySeatedException();
                        }
                        else
                        {
                            tableCapacity += table.Capacity;
                            tableMin += table.MinimumCovers;
                            if (count == 0)
                                tablenames = $"{tablenames} {table.Name}";
                            else if (count >= 1 && count < (tableCnt - 1))
                                tablenames = $"{tablenames}, {table.Name}";
                            else
                                tablenames = $"{tablenames} and {table.Name}";
                        }
                    }
                    count++;   // just a counter so that we can display the name in between correctly
                }


                MovePartyEvent evt = new MovePartyEvent(partyId, tableIds);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Renames an open order. Setting the same name, compared case-sensitively, returns without
        /// an event.
        /// </summary>
        public void NameOrder(NameOrderRequest request)
        {
            long orderId = request.OrderId;
            string name = request.Name;

            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(orderId);
                if (name.Equals(order.Name))
                    return;

                // Orders on a lane with duplicate names disallowed must have a name no other open
                // order on that lane uses, ignoring case. Only orders of open parties on the lane
                // are compared.
                if (order.LaneId != 0)
                {
                    int laneId = order.LaneId;

                    Lane lane = _settings.Lanes.GetById(laneId);
                    if (lane == null)
                        throw new InvalidLaneException();

                    if (!lane.AllowDuplicateNames)
                    {
                        foreach (Party party in _state.GetLaneState(laneId).Parties.Values.Where(p => !p.Closed))
                            foreach (Order o in party.Orders.Values)
                            {
                                if (!o.Closed && o.Name.ToUpper() == name.ToUpper())
                                    throw new DuplicateOrderNameException();
                            }
                    }
                }

                // The event also carries the order's first normal order number, which comes from a
                // helper.
                var evt = new NameOrderEvent(orderId, GetFirstNormalOrderNumber(order), name);

                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Renames an open party, possibly assigning an order number to the party's first order.
        /// </summary>
        public void NameParty(NamePartyRequest request)
        {
            long partyId = request.PartyId;
            string name = request.Name;
            int employeeId = request.EmployeeId;

            int orderNumber = 0;

            lock (_state.LockObject)
            {
                Party party = _state.Parties.GetById(partyId);
                if (party == null)
                    throw new InvalidPartyException();

                if (party.Closed)
                    throw new PartyClosedException();

                if (name.Equals(party.Name))
                    return;

                // Looks up the employee's current job before any lane handling; its return value
                // is not used.
                _state.GetCurrentJob(employeeId);

                if (party.LaneId != 0)
                {
                    // An order number is assigned only when the state version is at least 38.027,
                    // the party has orders, and its first order is still new; otherwise the event
                    // carries 0.
                    if (_state.CurrentStateVersion >= new decimal(38.027) && party.Orders.Count > 0)
                    {
                        Order firstOrder = party.Orders.First().Value;

                        if (firstOrder.IsNewOrder)
                        {
                            orderNumber = this.GetNewOrderNumber(party.LaneId);
                        }
                    }

                    Lane lane = _settings.Lanes.GetById(party.LaneId);
                    if (lane == null)
                        throw new InvalidLaneException();

                    // Party names are compared case-insensitively against open parties on the same
                    // lane. Unlike NameOrder, order names are not checked here.
                    if (!lane.AllowDuplicateNames)
                    {
                        foreach (Party p in this._state.GetLaneState(party.LaneId).Parties.Values.Where(p => !p.Closed))
                            if (!p.Closed && p.Name.ToUpper() == name.ToUpper())
                                throw new DuplicatePartyNameException();
                    }
                }

                NamePartyEvent evt = new NamePartyEvent(partyId, orderNumber, name);
                _state.ReportEvent(evt);
            }
        }

        /// <summary>
        /// Reports the customer from the request as a new customer and replies with that customer's
        /// id, read after the event is reported.
        /// </summary>
        public NewCustomerReply NewCustomer(NewCustomerRequest request)
        {
            Customer customer = request.Customer;

            lock (_state.LockObject)
            {
                var evt = new NewCustomerEvent(customer);
                _state.ReportEvent(evt);
            }

            return new NewCustomerReply(customer.Id);
        }

        /// <summary>
        /// Creates an order, or returns a new empty order already started from this terminal in the
        /// matching training mode instead of creating a second one.
        /// </summary>
        public NewOrderReply NewOrder(NewOrderRequest request)
        {
            int terminalId = request.TerminalId;
            int employeeId = request.EmployeeId;
            int laneId = request.LaneId;
            long orderId = request.OrderId;
            DateTime pickupTime = request.PickupTime;
            string customerName = request.CustomerName;
            string customerPhone = request.CustomerPhone;
            string customerEmail = request.CustomerEmail;

            bool isEmployeeTraining;
            lock (_state.LockObject)
            {
                Lane lane = _settings.Lanes.GetById(laneId);
                LaneState laneState = _state.GetLaneState(laneId);
                // The check is strictly greater-than. Example: with a maximum of 10, a lane with
                // 10 open orders still accepts a new order, while one with 11 throws. Lane ids not
                // in the settings skip the check.
                if (lane != null && laneState.GetOpenOrderCount() > lane.MaximumSize)
                    throw new LaneFullException();

                isEmployeeTraining = employeeId != 0 && _state.IsEmployeeTraining(employeeId);

                // Search for a currently open order that was created during this transaction
                // - Can't search by transaction id because the client doesn't have the transaction id uniformly.
                // - Instead search for any open order with the same terminal id.
                bool foundEmptyOrder = false;
                if (lane != null)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one new party
                    // matches this terminal and training mode.
                    Party party = laneState.Parties.Values.Where(i => i.IsNew(terminalId) && i.Training == isEmployeeTraining).SingleOrDefault();
                    if (party != null)
                    {
                        // Found an open order
                        orderId = party.Orders.First().Value.Id;
                        foundEmptyOrder = true;
                    }
                }

                if (!foundEmptyOrder)
                {
                    var orderingTerminal = _settings.Terminals.GetById(terminalId) as OrderingTerminal;

                    if (orderingTerminal == null)
                        throw new InvalidTerminalException();

                    Guid shiftGuid = Guid.Empty;
                    // Employee id 0 leaves the shift empty; any other employee takes the id of
                    // their current shift.
                    if (employeeId != 0)
                    {
                        EmployeeState employeeState = _state.GetEmployeeState(employeeId);
                        shiftGuid = employeeState.Shifts.CurrentShift.Id;
                    }

                    int destinationId = 0;
                    if (destinationId == 0)
                    {
                        // The destination comes from the lane's default when one is set, and
                        // otherwise from the ordering terminal.
                        if (lane != null)
                            destinationId = lane.DefaultDestinationId;

                        if (destinationId == 0)
                            destinationId = orderingTerminal.DestinationId;
                    }

                    var newOrderEvent = new NewOrderEvent(request.OrderGuid, orderId, laneId, shiftGuid, destinationId, isEmployeeTraining, pickupTime, customerName, customerPhone, customerEmail);
                    _state.ReportEvent(newOrderEvent);
                }
            }

            // Returns either the reused order's id or the request's order id.
            return new NewOrderReply(orderId);
        }

        /// <summary>
        /// Creates a party from an ordering terminal, flagged as training when the employee is
        /// training, and replies with the request's party id.
        /// </summary>
        public NewPartyReply NewParty(NewPartyRequest request)
        {
            int terminalId = request.TerminalId;
            int employeeId = request.EmployeeId;
            long partyId = request.PartyId;
            string name = request.Name;
            int guestCount = request.GuestCount;

            lock (_state.LockObject)
            {
                bool isEmployeeTraining = employeeId != 0 && _state.IsEmployeeTraining(employeeId);

                Terminal terminal = _settings.Terminals.GetById(terminalId);
                // Any terminal that is not an ordering terminal, including one that cannot be
                // found, is rejected.
                if (terminal as OrderingTerminal == null)
                    throw new InvalidTerminalException();

                var evt = new NewPartyEvent(
                    partyId,
                    name,
                    guestCount,
                    isEmployeeTraining);

                _state.ReportEvent(evt);
            }

            return new NewPartyReply(partyId);
        }
    }
}
