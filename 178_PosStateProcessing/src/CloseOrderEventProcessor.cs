/*
 * Closes an order within the state. EventProcessor.Execute first runs Validate, which hands the
 * captured event values to CloseOrderValidator. It then runs Process, which loads the order, fills
 * in a missing destination and owner, and gives till numbers to checkout-tip payment details that
 * lack one. Process also records who handed back change, takes that change out of the closing
 * till's cash total, and marks the order closed. Last, it applies deposits and the supplied
 * additional data, then reports the order as modified. Many steps depend on
 * _state.CurrentStateVersion, so the same event can change state differently for different state
 * versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Processing.EventProcessors.Requests;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    /// <summary>
    /// Every field except _change and _order is read-only and set in the constructor; _order is
    /// filled in only when Process runs.
    /// </summary>
    internal class CloseOrderEventProcessor : EventProcessor
    {
        #region Private Members

        private readonly int _approvingEmployeeId;
        private readonly bool _endOfDayTriggered;
        private readonly int _employeeId;
        private readonly DateTime _orderClosedTime;
        private readonly NameValuePairs _orderAdditionalData;
        private readonly long _orderId;
        private readonly OrderItemAdditionalDataChange[] _orderItemAdditionalDataChanges;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        /// <summary>
        /// Zero is treated as "no till": the cash adjustment in Process is skipped, and a tip
        /// detail can be left with till 0 if the order also has none.
        /// </summary>
        private readonly int _tillNumberUsedByEmployeeClosingOrder;
        /// <summary>
        /// Amount of change handed back at close; Process acts on it only when it is greater than
        /// zero.
        /// </summary>
        private decimal _change;
        private Order _order;

        #endregion

        #region Internal Properties
      
        /// <summary>
        /// Null until Process has run; afterwards it is the order taken from _state.Orders by
        /// _orderId.
        /// </summary>
        internal Order Order => _order;

        #endregion

        #region Constructors

        internal CloseOrderEventProcessor(long orderId,
                                          int employeeId,
                                          int approvingEmployeeId,
                                          int terminalId,
                                          DateTime orderClosedTime,
                                          decimal change,
                                          NameValuePairs orderAdditionalData,
                                          IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges,
                                          IState state,
                                          ILocationSettings settings,
                                          StateProcessor stateProcessor,
                                          int tillNumberUsedByEmployeeClosingOrder,
                                          bool endOfDayTriggered)
        {
            _orderId = orderId;
            _employeeId = employeeId;
            _approvingEmployeeId = approvingEmployeeId;
            _terminalId = terminalId;
            _orderClosedTime = orderClosedTime;
            _change = change;
            // settings, state and stateProcessor go through Guard.ArgumentNotNull; the order id,
            // employee ids and times are stored as given.
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
            // A null argument leaves _orderAdditionalData null, which
            // ApplyOrderAdditionalDataChanges reads as "leave the order's additional data
            // unchanged".
            if (orderAdditionalData != null)
            {
                _orderAdditionalData = new NameValuePairs(orderAdditionalData);
            }

            if (orderItemAdditionalDataChanges != null)
            {
                // Keeps an array of Clone results rather than the caller's enumerable, and
                // enumerates the sequence only once, here.
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.Select(i => i.Clone()).ToArray();
            }
            _tillNumberUsedByEmployeeClosingOrder = tillNumberUsedByEmployeeClosingOrder;
            _endOfDayTriggered = endOfDayTriggered;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs after the order is closed; each change names an order item by id, and that item's
        /// AdditionalData is replaced, including with null.
        /// </summary>
        private void ApplyOrderItemAdditionalDataChanges()
        {
            if (_orderItemAdditionalDataChanges == null)
            {
                return;
            }

            foreach (OrderItemAdditionalDataChange item in _orderItemAdditionalDataChanges)
            {
                // The lookup is version-aware through _state.CurrentStateVersion.
                OrderItem orderItem = _order.GetOrderItemById(item.OrderItemId, _state.CurrentStateVersion);
                if (item.AdditionalData == null)
                {
                    orderItem.AdditionalData = null;
                }
                else
                {
                    orderItem.AdditionalData = item.AdditionalData;
                }
            }
        }

        /// <summary>
        /// Replaces the whole additional-data collection with a new NameValuePairs built from the
        /// captured pairs, rather than merging.
        /// </summary>
        private void ApplyOrderAdditionalDataChanges()
        {
            if (_orderAdditionalData == null)
            {
                return;
            }

            _order.AdditionalData = new NameValuePairs(_orderAdditionalData);
        }

        #endregion

        #region Overrides of EventProcessor

        protected override void Process()
        {
            // OnOrderStarted runs first, and OnOrderModified runs last with the same close time,
            // so every change made in between falls inside that pair of calls.
            _order = _state.Orders.GetById(_orderId);
            _stateProcessor.OnOrderStarted(_order, _orderClosedTime, _employeeId, _terminalId);

            // A destination of 0 takes the lane's default; if the lane lookup in settings yields
            // null, the destination stays 0.
            if (_order.DestinationId == 0)
            {
                Lane orderLane = _settings.Lanes.GetById(_order.LaneId);
                if (orderLane != null)
                {
                    _order.DestinationId = orderLane.DefaultDestinationId;
                }
            }

            // Assigns an owner only to an unowned order, and only when a closing employee is known
            // (nonzero).
            if (_order.OwnerId == 0 && _employeeId != 0)
            {
                _stateProcessor.SetOrderOwner(_order, _employeeId, _terminalId, allowWhenClosed: false, usePaymentTillIfNecessary: true);
                // Below state version 21 the till number is set here from the closing employee's
                // till; from 21 on it is left to SetOrderOwner.
                if (_state.CurrentStateVersion < 21.0m)
                {
                    _order.TillNumber = _state.GetEmployeeTillNumber(_employeeId, _terminalId);
                }

                // Payment details still at till 0 inherit the order's till, so cash collected
                // before an owner existed is attributed to that till.
                foreach (PaymentDetail paymentDetail in from i in _order.Payments
                                                        from d in i.Details
                                                        where d.TillNumber == default(int)
                                                        select d)
                {
                    ((IEditablePaymentDetail)paymentDetail).SetTillNumber(_order.TillNumber);
                }
            }

            // Tip-till handling applies from version 41.004. From 43.008 on it also skips future
            // orders set to AutoClose; for example, 42.5 takes the else-if branch, which only
            // needs a nonzero employee.
            if (_state.CurrentStateVersion >= 41.0040m)
            {
                if (_state.CurrentStateVersion >= 43.0080m)
                {
                    if ((_order.FutureOrder == null || _order.FutureOrder.AutoClose == false) && _employeeId != 0)
                    {
                        // The body runs only if at least one checkout-tip payment detail has no
                        // till.
                        if ((from i in _order.Payments
                                            where i.Type == PaymentType.CheckoutTips
                                            from j in i.Details
                                            select j).Any(j => j.TillNumber == 0))
                        {
                            // The order's till is filled first from the owner's till and, if that
                            // is still 0, from the closing employee's till. The gate repeats
                            // 41.005, which is stricter than the outer 41.004.
                            if (_state.CurrentStateVersion >= 41.0050m && _order.TillNumber == 0)
                            {
                                if (_order.OwnerId != 0)
                                {
                                    _order.TillNumber = _state.GetEmployeeTillNumber(_order.OwnerId, _terminalId);
                                }

                                if (_order.TillNumber == 0)
                                {
                                    _order.TillNumber = _state.GetEmployeeTillNumber(_employeeId, _terminalId);
                                }
                            }

                            // Each unassigned tip detail gets the order's till when it has one,
                            // otherwise the till the closing employee used.
                            foreach (PaymentDetail paymentDetail in from i in _order.Payments
                                                                    where i.Type == PaymentType.CheckoutTips
                                                                    from j in i.Details
                                                                    select j)
                            {
                                if (paymentDetail.TillNumber == 0)
                                {
                                    if (_order.TillNumber != 0)
                                    {
                                        ((IEditablePaymentDetail)paymentDetail).SetTillNumber(_order.TillNumber);
                                    }
                                    else
                                    {
                                        ((IEditablePaymentDetail)paymentDetail).SetTillNumber(_tillNumberUsedByEmployeeClosingOrder);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (_employeeId != 0)
                {
                    // Same tip-till handling as above for versions 41.004 up to 43.008, without
                    // the future-order check.
                    if ((from i in _order.Payments
                                        where i.Type == PaymentType.CheckoutTips
                                        from j in i.Details
                                        select j).Any(j => j.TillNumber == 0))
                    {
                        if (_state.CurrentStateVersion >= 41.0050m && _order.TillNumber == 0)
                        {
                            if (_order.OwnerId != 0)
                            {
                                _order.TillNumber = _state.GetEmployeeTillNumber(_order.OwnerId, _terminalId);
                            }

                            if (_order.TillNumber == 0)
                            {
                                _order.TillNumber = _state.GetEmployeeTillNumber(_employeeId, _terminalId);
                            }
                        }

                        foreach (PaymentDetail paymentDetail in from i in _order.Payments
                                                                where i.Type == PaymentType.CheckoutTips
                                                                from j in i.Details
                                                                select j)
                        {
                            if (paymentDetail.TillNumber == 0)
                            {
                                if (_order.TillNumber != 0)
                                {
                                    ((IEditablePaymentDetail)paymentDetail).SetTillNumber(_order.TillNumber);
                                }
                                else
                                {
                                    ((IEditablePaymentDetail)paymentDetail).SetTillNumber(_tillNumberUsedByEmployeeClosingOrder);
                                }
                            }
                        }
                    }
                }
            }

            // Change handling is skipped when _change is zero or negative.
            if (_change > 0)
            {
                // From 39.076, non-lane orders search for the first finalized Initial detail of a
                // non-deleted payment that produced change. That detail is the one whose employee
                // applied the payment.
                if (_state.CurrentStateVersion >= 39.0760m && _order.IsLaneOrder == false)
                {
                    PaymentDetail teller = (from p in _order.Payments
                                            where p.Deleted == false && p.Change > 0
                                            from pd in p.Details
                                            where pd.Finalized && pd.AdjustmentType == PaymentDetailAdjustmentType.Initial
                                            select pd).FirstOrDefault();
                    // From 39.090, with such a detail found, the table-service rule picks the
                    // change owner. In other cases the change goes to the closing employee with
                    // the order's till.
                    if (_state.CurrentStateVersion >= 39.0900m && teller != null)
                    {
                        SetChangeOwnerForTableServiceOrderRequest request = new SetChangeOwnerForTableServiceOrderRequest
                        {
                            Order = _order,
                            PaymentApplierEmployeeId = _employeeId,
                            TerminalId = _terminalId,
                            InitialPaymentDetail = teller
                        };
                        // An employee id of 0 or less gives null states and jobs, so the request
                        // carries nulls for an unknown applier or owner.
                        request.PaymentApplierEmployeeState = teller.EmployeeId > 0 ? _state.GetEmployeeState(teller.EmployeeId) : null;
                        request.OrderOwnerEmployeeState = _order.OwnerId > 0 ? _state.GetEmployeeState(_order.OwnerId) : null;
                        request.PaymentApplierEmployeeJobs = teller?.EmployeeId > 0 ? _state.GetEmployee(teller.EmployeeId)?.Jobs : null;
                        request.OrderOwnerEmployeeJobs = _order.OwnerId > 0 ? _state.GetEmployee(_order.OwnerId)?.Jobs : null;
                        // Jobs are matched by the JobId the request reports; SingleOrDefault gives
                        // null when none match and throws if several settings jobs share the id.
                        request.PaymentApplierJobDuringShiftWhenPaymentWasApplied = _settings.Jobs.Values.SingleOrDefault(j => j.Id == request.PaymentApplierEmployeeJobDuringShiftWhenPaymentWasApplied?.JobId);
                        request.OrderOwnerJobDuringShiftWhenOrderWasOpened = _settings.Jobs.Values.SingleOrDefault(j => j.Id == request.OrderOwnerEmployeeJobDuringShiftWhenOrderWasOpened?.JobId);
                        _stateProcessor.SetChangeOwnerForTableServiceOrder(request);
                    }
                    else
                    {
                        _stateProcessor.SetChangeOwner(_order, _employeeId, _terminalId, _order.TillNumber);
                    }
                }
                else if ((_state.CurrentStateVersion >= 32.46m && _state.CurrentStateVersion < 33.00m) ||
                    _state.CurrentStateVersion >= 33.21m)
                {
                    _stateProcessor.SetChangeOwner(_order, _employeeId, _terminalId, _tillNumberUsedByEmployeeClosingOrder);
                }
                else
                {
                    _stateProcessor.SetChangeOwner(_order, _employeeId, _terminalId);
                }

                // The change is paid out of the closing employee's till, so its cash total drops
                // by _change. For example, a change of 5.00 calls AddTenderTotals(cashId, -5.00,
                // type).
                if (_tillNumberUsedByEmployeeClosingOrder != 0)
                {
                    Till till = _state.Tills.GetByNumber(_tillNumberUsedByEmployeeClosingOrder);
                    if (till != null)
                    {
                        Tender cashTender = _settings.Tenders.GetCashTender();
                        if (cashTender != null)
                        {
                            till.AddTenderTotals(cashTender.Id, -_change, cashTender.Type);
                        }
                    }
                }
            }

            // A future-dated order's status is set to Closed only after OnOrderClosed.
            _stateProcessor.OnOrderClosed(_order, _orderClosedTime, _employeeId);
            if (_order.FutureOrder != null && _order.FutureOrder.FutureDate)
            {
                _order.FutureOrder.FutureDateStatus = FutureDateOrderStatus.Closed;
            }

            // Deposits and additional data are applied after closing, then OnOrderModified stamps
            // the order with the close time.
            _stateProcessor.ApplyOrderDeposits(_order);
            ApplyOrderAdditionalDataChanges();
            ApplyOrderItemAdditionalDataChanges();

            _stateProcessor.OnOrderModified(_order, _orderClosedTime);
        }

        /// <summary>
        /// Execute calls this before Process, with the same captured values.
        /// </summary>
        protected override void Validate()
        {
            new CloseOrderValidator(_orderId, _employeeId, _approvingEmployeeId, _terminalId, _change, _orderItemAdditionalDataChanges, _settings, _state, _tillNumberUsedByEmployeeClosingOrder, _endOfDayTriggered).Execute();
        }

        #endregion
    }
}
