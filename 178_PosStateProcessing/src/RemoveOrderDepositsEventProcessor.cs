/*
 * Reverses deposits taken on an order. For each deposit named in the event, Process removes the
 * original and adds a new deposit with the negated amount and a cloned payment. Where the original
 * had been applied, it reapplies the deposits, and it lowers the till's tender totals. The order
 * is recalculated and flagged as modified once, after all deposits are handled. When an order
 * object is supplied but its id is not yet in state, a clone is added first so the later lookup by
 * _orderId finds it.
 */
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using System;
using System.Linq;

namespace Pos.State.Processing
{
    internal class RemoveOrderDepositsEventProcessor : EventProcessor
    {
        private readonly DateTime _businessDate;
        private readonly RemoveOrderDepositEntries _deposits;
        private readonly int _employeeId;
        private readonly Order _order;
        private readonly long _orderId;
        private readonly Settings.ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private readonly DateTime _time;

        internal RemoveOrderDepositsEventProcessor(
           int terminalId,
           int employeeId,
           long orderId,
           Order order,
           RemoveOrderDepositEntries deposits,
           DateTime businessDate,
           DateTime time,
           IState state,
           Settings.ILocationSettings settings,
           StateProcessor stateProcessor)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _order = order;
            _deposits = deposits;
            _businessDate = businessDate;
            _time = time;
            _settings = settings;
            _state = state;
            _stateProcessor = stateProcessor;
        }

        protected override void Process()
        {
            // _order may be null, in which case the order must already exist in state under
            // _orderId.
            if (_order != null && !_state.Orders.ContainsKey(_order.Id))
            {
                _stateProcessor.AddFutureOrderToState(_order.Clone());
            }

            var orderToSave = _state.Orders.GetById(_orderId);

            foreach (var deposit in _deposits)
            {
                var originalDeposit = orderToSave.Deposits.GetById(deposit.OrderDepositId);
                // Single requires the event payment to carry exactly one detail and throws
                // otherwise. That detail's till number is used both for the removal and for the
                // till totals.
                var tillNumber = deposit.Payment.Details.Single().TillNumber;
                orderToSave.RemoveDeposit(originalDeposit, _employeeId, tillNumber, _time, _state, _settings);
                // Post-increment hands out consecutive ids. With NextUniqueId at 20, the payment
                // gets 20, the new deposit gets 21, and the counter ends at 22.
                var newPayment = deposit.Payment.Clone(orderToSave.NextUniqueId++);

                // The new deposit points back to the original through OriginalOrderDepositId and
                // carries the opposite amount, so 50.00 becomes -50.00.
                var newDeposit = new OrderDeposit
                {
                    Amount = -originalDeposit.Amount,
                    BusinessDateAccepted = _businessDate,
                    DepositTime = _time,
                    EmployeeId = _employeeId,
                    Id = orderToSave.NextUniqueId++,
                    OriginalOrderDepositId = originalDeposit.Id,
                    Payment = newPayment,
                    TenderId = originalDeposit.TenderId
                };

                orderToSave.AddDeposit(newDeposit, _state, _settings);

                // For an applied deposit, the payment created from it is found by WasDeposit and
                // DepositId and removed, and then both the original and the reversing deposit are
                // applied. First throws if no such payment exists.
                if (originalDeposit.Applied)
                {
                    newPayment = orderToSave.Payments
                                            .First(i => i.WasDeposit && i.DepositId == originalDeposit.Id);

                    _stateProcessor.RemoveOrderPayment(
                       orderToSave,
                       newPayment,
                       _employeeId,
                       _terminalId,
                       tillNumber,
                       _time,
                       false);

                    _stateProcessor.ApplyOrderDeposit(originalDeposit, orderToSave);
                    _stateProcessor.ApplyOrderDeposit(newDeposit, orderToSave);
                }

                // Till 0 means no till totals change. When the deposit was applied, newPayment
                // here is the removed deposit payment, so its TenderId is the one used.
                if (tillNumber != 0)
                {
                    var till = _state.Tills.GetByNumber(tillNumber);
                    var tender = _settings.Tenders.GetById(originalDeposit.TenderId);
                    till.AddTenderTotals(newPayment.TenderId, -originalDeposit.Amount, tender.Type);
                }
            }

            _stateProcessor.RecalculateOrder(orderToSave, _employeeId, _time, _terminalId, null);
            _stateProcessor.OnOrderModified(orderToSave, _time);
        }

        protected override void Validate()
        {
            new RemoveOrderDepositsValidator(
               _terminalId,
               _employeeId,
               _orderId,
               _order,
               _deposits,
               _settings,
               _state).Execute();
        }
    }
}
