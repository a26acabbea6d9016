/*
 * Handles the service-group requests from store terminals. The state-changing methods all follow
 * one pattern: take _state.LockObject, check the request against the current state and settings,
 * throw a specific exception at the first failure, and report one event (or a batch of events)
 * only once every check has passed. The customer and loyalty methods take no lock and pass the
 * request straight to the in-store frontend service, or throw OfflineUnavailableException when
 * that service is null. The future-order methods re-read the order from _state.Orders after
 * reporting and copy future-dated orders to _state.Host. LockParty keeps its own _partyLocks table
 * under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InStoreFrontendService.TerminalClient;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.Register.Data;
using Pos.State;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// The service group of requests: tables, parties and the wait list, lanes, delivery, future
    /// orders, customers and loyalty, caller id. Customers, loyalty and the order history are the
    /// in-store frontend service's (the data center's side); future-dated orders are kept by the
    /// host (IHostDataSet, the register's PosRegister.db).
    /// </summary>
    public partial class RequestProcessor
    {
        /// <summary>
        /// The terminal holding each party a terminal has taken (LockParty), by party id.
        /// </summary>
        private readonly Dictionary<long, int> _partyLocks = new Dictionary<long, int>();

        public void AcceptParty(AcceptPartyRequest request)
        {
            // The table check runs before the employee check, so a request with both a bad table
            // and a bad employee fails as InvalidTableException.
            lock (_state.LockObject)
            {
                // GetUnclosedParty throws for an unknown or closed party and returns the party,
                // whose ToEmployeeId is checked below.
                Party party = GetUnclosedParty(request.PartyId);

                // A table id of 0 accepts the party as a bar tab.
                if (request.TableId != 0 && _state.GetTableState(request.TableId) == null)
                    throw new InvalidTableException();

                // The party goes to the employee it is transferred to.
                _stateValidator.ValidateEmployee(party.ToEmployeeId);

                // The event is reported after every check has passed, so a request that fails a
                // check reports nothing.
                _state.ReportEvent(new AcceptPartyEvent(request.PartyId, request.TableId));
            }
        }

        /// <summary>
        /// This is a pass-through to the frontend service. No state lock is taken because _state is
        /// never touched.
        /// </summary>
        public void AddLoyaltyActivity(AddLoyaltyActivityRequest request, ITerminalInStoreFrontendService frontendService)
        {
            GetFrontendService(frontendService).AddLoyaltyActivity(request);
        }

        public void AddOrder(AddOrderRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                // The order's guid, id, number, lane, section and till go into the event exactly
                // as the terminal sent them. Only the party is checked here.
                _state.ReportEvent(new AddOrderEvent(request.OrderGuid, request.PartyId, request.OrderId, request.OrderNumber, request.DestinationId, request.LaneId,
                    request.SectionId, request.TillNumber, request.TrainingOrder));
            }
        }

        public AddPartyToWaitListReply AddPartyToWaitList(AddPartyToWaitListRequest request)
        {
            // The entry id is made here, outside the lock, and returned to the terminal.
            // RemovePartyFromWaitList later finds the entry in _state.WaitList by this same id.
            var entryId = Guid.NewGuid();
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                _state.ReportEvent(new AddPartyToWaitListEvent(entryId, request.PartyId, request.MinutesEstimated, request.MinutesQuoted));
            }

            return new AddPartyToWaitListReply(entryId);
        }

        public void AnswerCall(AnswerCallRequest request)
        {
            lock (_state.LockObject)
            {
                _state.PhoneLines.GetByNumber(request.LineNumber);
                // The event carries only the line number. UpdateCallerIdStatus uses the same
                // lookup-then-report shape.
                _state.ReportEvent(new AnswerCallEvent(request.LineNumber));
            }
        }

        public void AssignCustomer(AssignCustomerRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The event takes its id from the looked-up order, along with
                // GetFirstNormalOrderNumber of that order. SetDeliveryOrder builds its event the
                // same way.
                _state.ReportEvent(new AssignCustomerEvent(order.Id, GetFirstNormalOrderNumber(order), request.IdentificationMethod, request.CustomerId,
                    request.AccountNumber, request.MaskedAccountNumber));
            }
        }

        /// <summary>
        /// Gives a delivery order to a driver clocked in as one (a driver of 0 takes it from its driver).
        /// </summary>
        public void AssignDeliveryOrder(AssignDeliveryOrderRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // An unknown destination gives null, and null != true, so it is refused the same
                // as a destination that is not for delivery.
                if (_settings.Destinations.GetById(order.DestinationId)?.IsDelivery != true)
                    throw new NotDeliveryOrderException();

                // A driver id of 0 skips every driver check below and goes straight to the event.
                if (request.DriverEmployeeId != 0)
                {
                    _stateValidator.ValidateEmployee(request.DriverEmployeeId);
                    // The checks run in order: the employee is valid, then has a current job, then
                    // that job is flagged as a delivery driver.
                    var currentJob = _state.GetEmployeeState(request.DriverEmployeeId).CurrentJob;
                    if (currentJob == null)
                        throw new NotClockedInException();

                    // A job id missing from _settings.Jobs also fails here, because the
                    // null-conditional result is not true.
                    if (_settings.Jobs.GetById(currentJob.JobId)?.IsDeliveryDriver != true)
                        throw new NotClockedInAsDeliveryDriverException();
                }

                _state.ReportEvent(new AssignDeliveryOrderEvent(order.Id, request.DriverEmployeeId));
            }
        }

        public void AssignServer(AssignServerRequest request)
        {
            lock (_state.LockObject)
            {
                // Only the station is required to exist. A server id of 0 is allowed through
                // below.
                if (_state.GetStationState(request.StationId) == null)
                    throw new InvalidStationException();

                // A server of 0 leaves the station without one.
                if (request.ServerEmployeeId != 0)
                    _stateValidator.ValidateEmployee(request.ServerEmployeeId);

                _state.ReportEvent(new AssignServerEvent(request.ServerEmployeeId, request.StationId));
            }
        }

        public void AssignTable(AssignTableRequest request)
        {
            lock (_state.LockObject)
            {
                if (_state.GetTableState(request.TableId) == null)
                    throw new InvalidTableException();

                // A station id of 0 skips the station lookup, in the same way that ChangeLane lets
                // a lane of 0 through.
                if (request.StationId != 0 && _state.GetStationState(request.StationId) == null)
                    throw new InvalidStationException();

                _state.ReportEvent(new AssignTableEvent(request.TableId, request.StationId));
            }
        }

        /// <summary>
        /// Splits a party's items by seat: each new order (by the id the terminal gave it) is
        /// added to the party, with the first order's destination and till, and takes its seat's
        /// items and gift cards from the party's open order holding them.
        /// </summary>
        public void AutoSplitOrderBySeat(AutoSplitOrderBySeatRequest request)
        {
            lock (_state.LockObject)
            {
                Party party = GetUnclosedParty(request.PartyId);
                // Only orders not yet closed can give up items. The order in which Values yields
                // them decides which one counts as first further down.
                var openOrders = party.Orders.Values.Where(o => !o.Closed).ToList();
                if (openOrders.Count == 0)
                    throw new InvalidOrderException();

                // Every entry must be found before anything is reported.
                var moves = new List<MoveItemsEvent>();
                // Each entry maps a new order id (Key) to the item and gift-card ids (Value) that
                // the seat should receive.
                foreach (var seat in request.OrderItemIdList)
                {
                    foreach (var source in openOrders)
                    {
                        // Ids found as order items of this source at the current state version
                        // become items. Gift cards are the remaining ids found as gift cards, so
                        // an id matching both kinds is counted once, as an item.
                        var items = new IdList(seat.Value.Where(id => source.GetOrderItemById(id, _state.CurrentStateVersion) != null));
                        var giftCards = new IdList(seat.Value.Where(id => !items.Contains(id) && source.GetOrderGiftCardById(id, _state.CurrentStateVersion) != null));
                        if (items.Count + giftCards.Count > 0)
                            moves.Add(new MoveItemsEvent(source.Id, seat.Key, items, giftCards));
                    }

                    // Everything moved into this seat's order from all sources must add up to the
                    // seat's list. For example, if seat 7 lists {10, 11, 12}, order A holds items
                    // 10 and 11, and order B holds gift card 12, the sum is 2 + 1 = 3 and the
                    // check passes. If 12 is held nowhere, the sum is 2, and InvalidItemException
                    // is thrown before any event is reported.
                    if (moves.Where(m => m.ToOrderId == seat.Key).Sum(m => m.OrderItemIds.Count + m.OrderGiftCardIds.Count) != seat.Value.Count)
                        throw new InvalidItemException();
                }

                // The new orders copy this order's destination, lane, section, till and training
                // flag.
                Order first = openOrders.First();
                foreach (var orderId in request.OrderItemIdList.Keys)
                {
                    // Every new order is added before any move is reported, so each move's target
                    // order already exists. The order number is left at 0, and each order gets its
                    // own fresh guid.
                    _state.ReportEvent(new AddOrderEvent(Guid.NewGuid(), party.Id, orderId, 0, first.DestinationId, first.LaneId, first.SectionId, first.TillNumber, first.Training));
                }

                foreach (var move in moves)
                {
                    // The moves are reported in the order they were found: seat by seat, and
                    // within a seat, source by source.
                    _state.ReportEvent(move);
                }
            }
        }

        /// <summary>
        /// Cancels a future order not yet sent: one the state holds, or a future-dated one the
        /// terminal sends or the host keeps, whose kept status follows.
        /// </summary>
        public void CancelFutureOrder(CancelFutureOrderRequest request)
        {
            lock (_state.LockObject)
            {
                // An order sent with the request takes precedence over the one held in the state.
                Order order = request.Order ?? _state.GetOrder(request.OrderId, true);
                if (order == null)
                    throw new InvalidOrderException();

                if (order.FutureOrder == null)
                    throw new NotFutureOrderException();

                if (order.Sent)
                    throw new OrderSentException();

                // The event carries the order itself only when _state.Orders lacks its id. An
                // order already in the state is named by id alone.
                var evt = new CancelFutureOrderEvent(request.OrderId, _state.Orders.ContainsKey(request.OrderId) ? null : order);
                _state.ReportEvent(evt);

                // The order is re-read after the event so that the host gets the status the event
                // produced, not the status from before the cancel.
                order = _state.Orders.GetById(request.OrderId);
                // Only a future-dated order is kept by the host. Its status update is stamped with
                // the event's Created time.
                if (order.FutureOrder.FutureDate)
                    _state.Host.UpdateFutureDateOrderStatus(_settings.LocationId, order.Id, order.FutureOrder.FutureDateStatus, evt.Created);
            }
        }

        public void CancelTransferringParties(CancelTransferringPartiesRequest request)
        {
            lock (_state.LockObject)
            {
                foreach (long partyId in request.PartyIds)
                {
                    // Every party is checked first, so a single bad id in the list reports nothing
                    // for any of them.
                    _stateValidator.ValidateParty(partyId);
                }

                // One event covers the whole list.
                _state.ReportEvent(new CancelTransferringPartiesEvent(request.PartyIds));
            }
        }

        public void ChangeLane(ChangeLaneRequest request)
        {
            lock (_state.LockObject)
            {
                // The target terminal must exist. A lane of 0 is let through without a lookup.
                if (_settings.Terminals.GetById(request.TargetTerminalId) == null)
                    throw new InvalidTerminalException();

                if (request.LaneId != 0 && _settings.Lanes.GetById(request.LaneId) == null)
                    throw new InvalidLaneException();

                _state.ReportEvent(new ChangeLaneEvent(request.TargetTerminalId, request.LaneId));
            }
        }

        public void ChangeOrderLane(ChangeOrderLaneRequest request)
        {
            lock (_state.LockObject)
            {
                // Only the order's state is checked here. The event takes the request's order id
                // and lane as they are.
                _state.GetOpenOrder(request.OrderId);
                if (request.LaneId != 0 && _settings.Lanes.GetById(request.LaneId) == null)
                    throw new InvalidLaneException();

                _state.ReportEvent(new ChangedOrderLaneEvent(request.LaneId, request.OrderId));
            }
        }

        /// <summary>
        /// Frees a table whose party has no open order left.
        /// </summary>
        public void CloseTable(CloseTableRequest request)
        {
            lock (_state.LockObject)
            {
                // The table leads to its party through tableState.PartyId. If no party matches,
                // InvalidPartyException is thrown even though the request named a table.
                TableState tableState = _state.GetTableState(request.TableId);
                if (tableState == null)
                    throw new InvalidTableException();

                Party party = _state.Parties.GetById(tableState.PartyId);
                if (party == null)
                    throw new InvalidPartyException();

                // Any order not yet closed blocks the close. A party with no orders passes,
                // because Any over an empty set is false.
                if (party.Orders.Values.Any(o => !o.Closed))
                    throw new TableHasOpenOrdersException();

                _state.ReportEvent(new CloseTableEvent(request.TableId));
            }
        }

        public GetCustomerReply GetCustomer(GetCustomerRequest request, ITerminalInStoreFrontendService frontendService)
        {
            // Like every frontend pass-through here, this takes no state lock and returns the
            // service's reply unchanged.
            return GetFrontendService(frontendService).GetCustomer(request);
        }

        public GetCustomerActivityReply GetCustomerActivity(GetCustomerActivityRequest request, ITerminalInStoreFrontendService frontendService)
        {
            return GetFrontendService(frontendService).GetCustomerActivity(request);
        }

        public GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary(GetCustomerLoyaltyActivitySummaryRequest request,
            ITerminalInStoreFrontendService frontendService)
        {
            return GetFrontendService(frontendService).GetCustomerLoyaltyActivitySummary(request);
        }

        /// <summary>
        /// The future-dated orders the host keeps whose pickup time falls in the range (a range
        /// start of DateTime.MinValue sets no bound) and whose status is one of those asked.
        /// </summary>
        public Orders GetFutureDateOrders(GetFutureDateOrdersRequest request, IFutureDateOrderRepository futureDateOrders)
        {
            // A host without the repository fails here, before the request is looked at.
            if (futureDateOrders == null)
                throw new NotSupportedException("The future-dated orders need the store database, which this host does not hold.");

            // A request with no DateRange is sent on with both Start and End set to
            // DateTime.MinValue.
            var range = request.DateRange ?? new Syrator.Foundation.DateRange(DateTime.MinValue, DateTime.MinValue);
            // The statuses are passed through as given, and the repository's Orders are returned
            // as they are.
            return futureDateOrders.GetFutureDateOrders(range.Start, range.End, request.Statuses);
        }

        public GetHistoricalOrdersReply GetHistoricalOrders(GetHistoricalOrdersRequest request, ITerminalInStoreFrontendService frontendService)
        {
            return GetFrontendService(frontendService).GetHistoricalOrders(request);
        }

        public GetLoyaltyAwardsReply GetLoyaltyAwards(GetLoyaltyAwardsRequest request, ITerminalInStoreFrontendService frontendService)
        {
            return GetFrontendService(frontendService).GetLoyaltyAwards(request);
        }

        /// <summary>
        /// A terminal takes a party for itself (party 0 lets go of the one it holds); a party
        /// another terminal holds is refused, naming that terminal.
        /// </summary>
        public void LockParty(LockPartyRequest request)
        {
            // This lock guards only _partyLocks. The state lock is taken inside it, only for
            // validation, so the lock order is always _partyLocks first and then
            // _state.LockObject.
            lock (_partyLocks)
            {
                // For example, if party 5 is held by terminal 2 and terminal 3 asks for it,
                // OrderLockedException(2) is thrown and terminal 3 keeps whatever it held, because
                // the release below has not run yet. Terminal 2 asking for party 5 again passes.
                if (request.PartyId != 0 && _partyLocks.TryGetValue(request.PartyId, out int owningTerminalId) && owningTerminalId != request.TerminalId)
                    throw new OrderLockedException(owningTerminalId);

                // The keys are copied with ToList before removal, because removing entries from a
                // Dictionary while enumerating it throws. Afterwards the terminal holds no party,
                // so it never holds more than one.
                foreach (var held in _partyLocks.Where(i => i.Value == request.TerminalId).Select(i => i.Key).ToList())
                {
                    _partyLocks.Remove(held);
                }

                if (request.PartyId != 0)
                {
                    // Validation runs after the release. If it throws, the terminal ends up
                    // holding no party at all.
                    lock (_state.LockObject)
                    {
                        _stateValidator.ValidateParty(request.PartyId);
                    }

                    // The check above guarantees no other terminal holds this party, so the
                    // indexer only adds or rewrites this terminal's own entry.
                    _partyLocks[request.PartyId] = request.TerminalId;
                }
            }
        }

        public LookupCustomerReply LookupCustomer(LookupCustomerRequest request, ITerminalInStoreFrontendService frontendService)
        {
            return GetFrontendService(frontendService).LookupCustomer(request);
        }

        public void RedeemLoyaltyAward(RedeemLoyaltyAwardRequest request, ITerminalInStoreFrontendService frontendService)
        {
            GetFrontendService(frontendService).RedeemLoyaltyAward(request);
        }

        public void RemoveLoyaltyActivity(RemoveLoyaltyActivityRequest request, ITerminalInStoreFrontendService frontendService)
        {
            GetFrontendService(frontendService).RemoveLoyaltyActivity(request);
        }

        public void RemovePartyFromWaitList(RemovePartyFromWaitListRequest request)
        {
            lock (_state.LockObject)
            {
                // The entry id is the one AddPartyToWaitList returned.
                if (_state.WaitList.GetById(request.EntryId) == null)
                    throw new InvalidWaitListEntryException();

                _state.ReportEvent(new RemovePartyFromWaitListEvent(request.EntryId));
            }
        }

        public void SaveCardToParty(SaveCardToPartyRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                // The card fields go into the event exactly as sent. Only the party is checked.
                _state.ReportEvent(new SaveCardToPartyEvent(request.PartyId, request.TenderType, request.CardType, request.AccountNumber, request.ExpirationDate,
                    request.MaskedAccountNumber));
            }
        }

        public void SaveTab(SaveTabRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                // The name and guest count are passed unchecked. Only the party must be open.
                _state.ReportEvent(new SaveTabEvent(request.PartyId, request.Name, request.GuestCount));
            }
        }

        /// <summary>
        /// Seats a party at tables no other party sits at; the party's first order is opened.
        /// </summary>
        public void SeatParty(SeatPartyRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                // The employee is checked against _settings.Employees, whereas other methods here
                // use _stateValidator.ValidateEmployee.
                if (_settings.Employees.GetById(request.EmployeeId) == null)
                    throw new InvalidEmployeeException();

                // A null or empty table list fails with the same exception as an unknown table.
                if (request.TableIds == null || request.TableIds.Count == 0)
                    throw new InvalidTableException();

                foreach (int tableId in request.TableIds)
                {
                    TableState tableState = _state.GetTableState(tableId);
                    if (tableState == null)
                        throw new InvalidTableException();

                    // A table already seated by this same party passes. For example, if party 9
                    // sits at table 4, seating party 9 at {4, 5} passes, while seating party 8 at
                    // {4} throws.
                    if (tableState.IsSeated && tableState.PartyId != request.PartyId)
                        throw new TableAlreadySeatedException();
                }

                // The order guid comes from the terminal, and the table ids are passed as they
                // were sent.
                _state.ReportEvent(new SeatPartyEvent(request.OrderGuid, request.PartyId, request.TableIds));
            }
        }

        public void SendParty(SendPartyRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);

                // Sending numbers the orders by the sender's current job.
                _state.GetCurrentJob(request.EmployeeId);

                _state.ReportEvent(new SendPartyEvent(request.PartyId));
            }
        }

        public SendReminderEmailReply SendReminderEmail(SendReminderEmailRequest request)
        {
            lock (_state.LockObject)
            {
                // Only _state.Orders is searched here. Unlike CancelFutureOrder and
                // UpdateFutureOrder, there is no request or stored order to fall back on.
                Order order = _state.Orders.GetById(request.OrderId);
                if (order == null)
                    throw new InvalidOrderException();

                if (order.FutureOrder == null)
                    throw new NotFutureOrderException();

                _state.ReportEvent(new SendReminderEmailEvent(request.OrderId));
            }

            // The reply is empty and is built after the lock has been released.
            return new SendReminderEmailReply();
        }

        public void SetDeliveryOrder(SetDeliveryOrderRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // The address and phone fields go into the event unchecked, next to the same order
                // id and number pair that AssignCustomer uses.
                _state.ReportEvent(new SetDeliveryOrderEvent(order.Id, GetFirstNormalOrderNumber(order), request.AddressId, request.Address, request.AddressCoordinate,
                    request.PhoneNumberId, request.PhoneNumber));
            }
        }

        /// <summary>
        /// Makes an order a future order for its pickup time; a future-dated order (a pickup on a
        /// later business date) is kept by the host, and one brought to the current date is marked
        /// processed there.
        /// </summary>
        public void SetFutureOrder(SetFutureOrderRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // For example, if the order was already future-dated and the new pickup time is
                // not on a future date, then madeCurrentDate is true. If the order was not
                // future-dated, madeCurrentDate is false whatever the pickup time.
                bool isFutureDate = _state.IsOrderPickupTimeForFutureDate(request.PickupTime);
                bool updatingFutureDateOrder = order.FutureOrder?.FutureDate == true;
                bool madeCurrentDate = updatingFutureDateOrder && !isFutureDate;
                // The lane's default destination is used when it is non-zero. An unknown lane, or
                // a lane with a default of 0, leaves the order's own destination in place. For
                // example, a lane defaulting to 12 gives 12, while a lane defaulting to 0 keeps
                // the order's value.
                int destinationId = _settings.Lanes.GetById(request.LaneId)?.DefaultDestinationId ?? 0;
                var evt = new SetFutureOrderEvent(order.Id, request.CustomerName, request.CustomerPhone, request.CustomerEmail, request.PickupTime, request.LaneId,
                    destinationId != 0 ? destinationId : order.DestinationId, request.IsOrderBeingEdited, updatingFutureDateOrder, madeCurrentDate, isFutureDate,
                    request.EndOfDayTriggered);
                _state.ReportEvent(evt);

                // The order is re-read so that the host gets the order as the event left it.
                order = _state.Orders.GetById(order.Id);
                if (isFutureDate)
                    _state.Host.AddFutureDateOrder(_settings.LocationId, order.FutureOrder.CreatedBusinessDate, order);
                else if (madeCurrentDate)
                    _state.Host.UpdateFutureDateOrderStatus(_settings.LocationId, order.Id, order.FutureOrder.FutureDateStatus, evt.Created);
            }
        }

        public void SetFutureOrderParameters(SetFutureOrderParametersRequest request)
        {
            lock (_state.LockObject)
            {
                // The minutes and the online-ordering flag are reported as they are, with no state
                // check.
                _state.ReportEvent(new SetFutureOrderParametersEvent(request.Minutes, request.OnlineOrderingUnavailable));
            }
        }

        public void SetGuestCount(SetGuestCountRequest request)
        {
            lock (_state.LockObject)
            {
                GetUnclosedParty(request.PartyId);
                // Only the party is checked. The guest count is passed as sent.
                _state.ReportEvent(new SetGuestCountEvent(request.PartyId, request.GuestCount));
            }
        }

        public void SetOrderDestination(SetOrderDestinationRequest request)
        {
            lock (_state.LockObject)
            {
                // Only the order is checked here. The destination id goes into the event exactly
                // as the request carried it.
                _state.GetOpenOrder(request.OrderId);
                _state.ReportEvent(new SetOrderDestinationEvent(request.OrderId, request.DestinationId));
            }
        }

        public void SetPartyContactData(SetPartyContactDataRequest request)
        {
            lock (_state.LockObject)
            {
                // The handler's Execute runs before the event, so any exception it throws stops
                // the report.
                new SetPartyContactDataRequestHandler(request.PartyId, request.EmployeeId, request.TerminalId, _state, _settings).Execute();
                _state.ReportEvent(new SetPartyContactDataEvent(request.PartyId, request.ContactMethod, request.ContactData));
            }
        }

        public void SetSection(SetSectionRequest request)
        {
            lock (_state.LockObject)
            {
                // An unknown terminal gives null, which differs from Register, so unknown
                // terminals and non-register terminals are refused alike.
                if (_settings.Terminals.GetById(request.TargetTerminalId)?.TerminalType != Pos.Clients.TerminalType.Register)
                    throw new InvalidTerminalException();

                if (_settings.Sections.GetById(request.SectionId) == null)
                    throw new InvalidSectionException();

                _state.ReportEvent(new SetSectionEvent(request.TargetTerminalId, request.SectionId));
            }
        }

        public void TransferParties(TransferPartiesRequest request)
        {
            lock (_state.LockObject)
            {
                // Every party must be open before the target employee is checked. After that, one
                // event moves them all.
                foreach (long partyId in request.PartyIds)
                {
                    GetUnclosedParty(partyId);
                }

                _stateValidator.ValidateEmployee(request.ToEmployeeId);
                _state.ReportEvent(new TransferPartiesEvent(request.PartyIds, request.ToEmployeeId));
            }
        }

        public void UnassignCustomer(UnassignCustomerRequest request)
        {
            lock (_state.LockObject)
            {
                Order order = _state.GetOpenOrder(request.OrderId);
                // Removing a customer from an order that has none is refused, so no event is
                // reported for it.
                if (!order.CustomerAssigned)
                    throw new NoCustomerAssignedException();

                _state.ReportEvent(new UnassignCustomerEvent(request.OrderId));
            }
        }

        public void UpdateCallerIdStatus(UpdateCallerIdStatusRequest request)
        {
            lock (_state.LockObject)
            {
                _state.PhoneLines.GetByNumber(request.LineNumber);
                // The caller-id fields are reported as they were sent, for the line looked up by
                // number.
                _state.ReportEvent(new UpdateCallerIdStatusEvent(request.EventType, request.Status, request.LineNumber, request.CallerName, request.PhoneNumber));
            }
        }

        public void UpdateCustomer(UpdateCustomerRequest request, ITerminalInStoreFrontendService frontendService)
        {
            // This is a pass-through with no state lock. Nothing is returned.
            GetFrontendService(frontendService).UpdateCustomer(request);
        }

        /// <summary>
        /// Takes a future order into edit or out of it: the state's, or a future-dated one the
        /// terminal sends or the host keeps, whose kept copy follows.
        /// </summary>
        public void UpdateFutureOrder(UpdateFutureOrderRequest request)
        {
            lock (_state.LockObject)
            {
                // The lookup order here is the state first, then the request's order, then the
                // stored order. This is the reverse of CancelFutureOrder, where the request's
                // order comes first.
                Order order = _state.Orders.GetById(request.OrderId) ?? request.Order ?? _state.GetOrder(request.OrderId, true);
                if (order == null)
                    throw new InvalidOrderException();

                if (order.FutureOrder == null)
                    throw new NotFutureOrderException();

                // The requested mode must differ from the current one. Entering edit while already
                // in edit throws here, and leaving edit while not in edit throws below.
                if (request.IsOrderBeingEdited && order.FutureOrder.IsBeingEdited)
                    throw new FutureOrderAlreadyInEditModeException();

                if (!request.IsOrderBeingEdited && !order.FutureOrder.IsBeingEdited)
                    throw new FutureOrderNotInEditModeException();

                // As in CancelFutureOrder, the order travels with the event only when the state
                // does not hold its id.
                var evt = new UpdateFutureOrderEvent(request.OrderId, _state.Orders.ContainsKey(request.OrderId) ? null : order, request.IsOrderBeingEdited);
                _state.ReportEvent(evt);

                order = _state.Orders.GetById(request.OrderId);
                // For a future-dated order, the whole re-read order is sent to the host, not just
                // its status.
                if (order.FutureOrder.FutureDate)
                    _state.Host.UpdateFutureDateOrder(_settings.LocationId, order, evt.Created);
            }
        }

        public void UpdateTableStatus(UpdateTableStatusRequest request)
        {
            lock (_state.LockObject)
            {
                // Every table must exist before the single event for all of them is reported.
                foreach (int tableId in request.TableIds)
                {
                    if (_state.GetTableState(tableId) == null)
                        throw new InvalidTableException();
                }

                _state.ReportEvent(new UpdateTableStatusEvent(request.TableIds, request.Status));
            }
        }

        /// <summary>
        /// The party, which must be open.
        /// </summary>
        private Party GetUnclosedParty(long partyId)
        {
            // An unknown id throws InvalidPartyException and a closed party throws
            // PartyClosedException. The party is returned for callers that need its fields.
            Party party = _state.Parties.GetById(partyId) ?? throw new InvalidPartyException();
            if (party.Closed)
                throw new PartyClosedException();

            return party;
        }

        /// <summary>
        /// The in-store frontend service, which must be reachable.
        /// </summary>
        private static ITerminalInStoreFrontendService GetFrontendService(ITerminalInStoreFrontendService frontendService)
        {
            // A null service means the frontend cannot be reached, so every pass-through fails
            // with OfflineUnavailableException instead of a null reference.
            return frontendService ?? throw new OfflineUnavailableException();
        }
    }
}
