/*
 * Removes one or more payments from an order. For states older than version 17, Validate first
 * replaces each payment's zero till number with one worked out by StateProcessor, then runs
 * RemovePaymentsValidator on the resulting list. Process reverses each payment's tender and till
 * totals before removing it. Depending on state version, it then redistributes change and updates
 * the balance. Finally it flags the order as modified and exposes it through Order.
 */
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using System;
using System.Collections.Generic;

namespace Pos.State.Processing
{
    internal class RemovePaymentsEventProcessor : EventProcessor
    {
        private readonly int _employeeId;
        private readonly long _orderId;
        private List<RemovePaymentDetail> _payments;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private readonly DateTime _time;
        private readonly ILocationSettings _settings;

        /// <summary>
        /// Set only at the end of Process, so it stays null until then.
        /// </summary>
        internal Order Order { get; private set; }

        /// <summary>
        /// Initialize RemovePaymentsEventProcessor object.
        /// </summary>
        internal RemovePaymentsEventProcessor(
           int terminalId,
           int employeeId,
           long orderId,
           List<RemovePaymentDetail> payments,
           DateTime time,
           IState state,
           ILocationSettings settings,
           StateProcessor stateProcessor)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _payments = payments;
            _time = time;
            _settings = Utilities.Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Utilities.Guard.ArgumentNotNull(state, nameof(state));
            _stateProcessor = Utilities.Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
        }

        protected override void Process()
        {
            var order = _state.Orders.GetById(_orderId);

            foreach (var payment in _payments)
            {
                var tender = order.GetPaymentById(payment.Id);

                // Totals are reversed before the payment is removed, while the payment still
                // carries its amount, tip and change.
                UpdateTotals(tender, payment.TillNumber);
                _stateProcessor.RemoveOrderPayment(order, tender, _employeeId, _terminalId, payment.TillNumber, _time, true);
            }

            // Change redistribution applies from state version 30 on and the balance update from
            // 44.0030 on, so older states replay without them.
            if (_state.CurrentStateVersion >= 30.0m)
            {
                _stateProcessor.RedistributeChange(order, _employeeId, _time, _terminalId);
            }
            if (_state.CurrentStateVersion >= 44.0030m)
            {
                order.UpdateBalance(_settings);
            }

            _stateProcessor.OnOrderModified(order, _time);

            Order = order;
        }

        /// <summary>
        /// Builds a new list with a till number for each payment and swaps it in only if every
        /// payment id is found on the order. A single missing payment leaves _payments unchanged.
        /// </summary>
        private void UpdateTillNumbers()
        {
            // Convert from Pre V1.7 till numbers
            var order = _state.Orders.GetById(_orderId);
            if (order != null)
            {
                var allSucceeded = true;
                var removePayments = new List<RemovePaymentDetail>();

                foreach (var p in _payments)
                {
                    var tender = order.GetPaymentById(p.Id);
                    if (tender == null)
                    {
                        allSucceeded = false;
                        break;
                    }

                    // Events handled here must carry till number 0, because the number is worked
                    // out below; any other value throws.
                    if (p.TillNumber != 0)
                    {
                        throw new InvalidOperationException();
                    }

                    var tillNumber = _stateProcessor.GetTillNumberForPaymentAdjustment(tender, _employeeId, _terminalId);

                    var remove = new RemovePaymentDetail(p.Id, tillNumber);

                    removePayments.Add(remove);
                }

                if (allSucceeded)
                {
                    _payments = removePayments;
                }
            }
        }

        private void UpdateTotals(IPayment payment, int tillNumber)
        {
            var tender = _settings.Tenders.GetById(payment.TenderId);
            var amount = payment.Amount;

            // Cash tips are counted with the amount, so a 20.00 cash payment with a 3.00 tip
            // removes 23.00, while a non-cash payment removes only its amount.
            if (tender.Type == TenderType.Cash)
            {
                amount += payment.TipAmount;
            }

            // The tender's purchase count drops by one per removed payment, whether or not a till
            // is given.
            var tenderState = _state.GetTenderState(tender.Id);
            tenderState.PurchaseCount -= 1;
            tenderState.PurchaseAmount -= amount;

            if (tillNumber != 0)
            {
                var till = _state.Tills.GetByNumber(tillNumber);

                // Only states from 33.05 up to but not including 33.15 also take change off the
                // till figure. There, 23.00 with 2.00 change lowers the till by 21.00, while the
                // tender state above was already lowered by the full 23.00.
                if (_state.CurrentStateVersion >= 33.05m && _state.CurrentStateVersion < 33.15m)
                {
                    amount -= payment.Change;
                }

                till.AddTenderTotals(payment.TenderId, -amount, tender.Type);
            }
        }

        protected override void Validate()
        {
            // The till conversion runs before validation, so the validator checks the converted
            // list.
            if (_state.CurrentStateVersion < 17.0m)
            {
                UpdateTillNumbers();
            }
            new RemovePaymentsValidator(
               _terminalId,
               _employeeId,
               _orderId,
               _payments,
               _settings,
               _state).Execute();
        }
    }
}
