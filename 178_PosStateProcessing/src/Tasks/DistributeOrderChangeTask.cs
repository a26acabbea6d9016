/*
 * Works out how much change an order's payments owe and spreads it over those payments, updating
 * each payment's Change. CalculateChangeToDistribute clears change on deleted payments and sets
 * the shared _changeToDistribute field. DistributeChange then takes that amount down, payment by
 * payment, through SetPaymentChange. The state version picks the candidate payments and their
 * order, and whether change is recomputed from scratch or only the missing part is added. Execute
 * throws when change is left over that no payment can absorb.
 */
namespace Pos.State.Processing.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ordering;
    using Pos.Settings;
    using Pos.Utilities;
    using TenderType = Pos.TenderType;

    /// <summary>
    /// Distribute the order change to tenders on the order.
    /// </summary>
    internal class DistributeOrderChangeTask
    {
        /// <summary>
        /// Remaining change still to place. It is set by CalculateChangeToDistribute and reduced by
        /// each SetPaymentChange call.
        /// </summary>
        private decimal _changeToDistribute;
        private readonly int _employeeId;
        /// <summary>
        /// Zero unless the second constructor sets it or Execute looks it up. It is used only to
        /// filter payments for versions up to 14.0.
        /// </summary>
        private int _employeeTillNumber;
        private readonly Order _order;
        private readonly DateTime _processTime;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly int _terminalId;
        /// <summary>
        /// Running negative total of the change placed on cash payments, reset at the start of each
        /// DistributeChange.
        /// </summary>
        private decimal _totalCashAdjustmentAmount;

        /// <summary>
        /// Initializes an instance of the <see cref="DistributeOrderChangeTask"/>.
        /// </summary>
        public DistributeOrderChangeTask(Order order, int employeeId, DateTime processTime, int terminalId, IState state, ILocationSettings settings)
        {
            _order = order.ArgumentNotNull(nameof(order));
            _employeeId = employeeId;
            _processTime = processTime;
            _terminalId = terminalId;
            _settings = settings;
            _state = state.ArgumentNotNull(nameof(state));
        }

        /// <summary>
        /// Initializes an instance of the <see cref="DistributeOrderChangeTask"/>.
        /// </summary>
        public DistributeOrderChangeTask(Order order, int employeeId, DateTime processTime, int terminalId, IState state,
            ILocationSettings settings, int employeeTillNumber)
        {
            _order = order.ArgumentNotNull(nameof(order));
            _employeeId = employeeId;
            _processTime = processTime;
            _terminalId = terminalId;
            _settings = settings;
            _state = state.ArgumentNotNull(nameof(state));
            _employeeTillNumber = employeeTillNumber;
        }

        /// <summary>
        /// Sums the non-deleted payments and their existing change, clears change on deleted
        /// payments, and leaves _changeToDistribute at zero when nothing needs to move.
        /// </summary>
        private void CalculateChangeToDistribute()
        {
            var totalAmount = 0M;
            var totalChange = 0M;
            var paymentsWithChange = new List<IPayment>();
            foreach (var payment in _order.Payments)
            {
                // From version 49.0080 on, pre-authorisation credit card payments count neither
                // toward the paid amount nor as existing change.
                if (_state.CurrentStateVersion >= (decimal)49.0080 && (payment as CreditCardPayment)?.IsPreAuthTransaction == true)
                {
                    continue;
                }

                if (payment.Deleted)
                {
                    if (payment.Change > 0)
                    {
                        SetChange(payment, 0, _processTime);
                    }
                }
                else
                {
                    totalAmount += payment.Amount;
                    if (payment.Change > 0)
                    {
                        totalChange += payment.Change;
                        paymentsWithChange.Add(payment);
                    }
                }
            }

            var change = 0M;
            // Recalculates from scratch. Example: payments of 20 and 10 on a total of 25 give
            // change 5. If the existing change already totals 5, nothing is redone; otherwise all
            // existing change is cleared and 5 is redistributed.
            if (_state.CurrentStateVersion >= (decimal)33.15 || _state.CurrentStateVersion < (decimal)33.05)
            {
                change = totalAmount > _order.Total ? (totalAmount - _order.Total) : 0M;
                // This cap only applies when the order total is negative.
                if (change > totalAmount)
                {
                    change = totalAmount;
                }
                if (change != totalChange)
                {
                    paymentsWithChange.ForEach(i => SetChange(i, 0, _processTime));
                    _changeToDistribute = change;
                }
            }
            else
            {
                // In [33.05, 33.15), existing change is kept and only the shortfall is added.
                // Example: 30 paid with 3 change already on a total of 25 gives 2 more to
                // distribute.
                change = totalAmount > (_order.Total + totalChange) ? (totalAmount - _order.Total - totalChange) : 0M;
                if (change > totalAmount)
                {
                    change = totalAmount;
                }
                if (change != 0)
                {
                    _changeToDistribute = change;
                }
            }
        }

        private void DistributeChange()
        {
            _totalCashAdjustmentAmount = 0.0M;

            // Find change-allowed payments
            IEnumerable<IPayment> payments;
            // Candidates are non-deleted payments with a positive amount; newer versions also drop
            // pre-auths, and versions up to 14.0 also require a detail on the employee's till.
            if (_state.CurrentStateVersion >= (decimal)49.0080)
            {
                payments = _order.Payments.Where(i => !i.Deleted && i.Amount > 0 && (i as CreditCardPayment)?.IsPreAuthTransaction != true);
            }
            else if (_state.CurrentStateVersion > (decimal)14.0)
            {
                payments = _order.Payments.Where(i => !i.Deleted && i.Amount > 0);
            }
            else
            {
                payments = _order.Payments.Where(i => !i.Deleted && i.Amount > 0 && i.Details.Any(j => j.TillNumber == _employeeTillNumber));
            }

            // From 23.0 on there is one ordered pass; earlier versions make up to three filtered
            // passes over the same candidates.
            if (_state.CurrentStateVersion >= (decimal)23.0)
            {
                foreach (var payment in GetSortedPayments(payments))
                {
                    SetPaymentChange(payment);

                    if (_changeToDistribute == 0)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Try Cash AllowChange first
                DistributeChangeToPayments(payments, cashTendersOnly: true, forceAllowChange: false);

                // Second pass: any tender that allows change.
                if (_changeToDistribute > 0)
                {
                    // Now try all AllowChange
                    DistributeChangeToPayments(payments, cashTendersOnly: false, forceAllowChange: false);

                    if (_changeToDistribute > 0)
                    {
                        // The last pass uses every non-deleted positive payment, widening the
                        // till-filtered set used for versions up to 14.0, and ignores AllowChange.
                        if (_state.CurrentStateVersion <= (decimal)14.0)
                        {
                            payments = _order.Payments.Where(i => !i.Deleted && i.Amount > 0);
                        }

                        // set the change on the remaining payments
                        DistributeChangeToPayments(payments, cashTendersOnly: false, forceAllowChange: true);
                    }
                }
            }           
        }

        /// <summary>
        /// Returns as soon as the remaining change reaches zero, so later payments are left as they
        /// are.
        /// </summary>
        private void DistributeChangeToPayments(IEnumerable<IPayment> payments, bool cashTendersOnly, bool forceAllowChange)
        {
            foreach (var payment in payments)
            {
                var tender = _settings.Tenders.GetById(payment.TenderId);
                if (tender.AllowChange || forceAllowChange)
                {
                    if (!cashTendersOnly || tender.Type == TenderType.Cash)
                    {
                        SetPaymentChange(payment);

                        if (_changeToDistribute == 0)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the <see cref="DistributeOrderChangeTask"/>.
        /// </summary>
        public void Execute()
        {
            // Refunds never receive change.
            if (_order.Refund)
            {
                return;
            }
            // Before 43.0060 the till number is looked up from the employee and terminal,
            // overriding any value passed to the constructor.
            if (_employeeId != 0 && _state.CurrentStateVersion < (decimal)43.0060)
            {
                _employeeTillNumber = _state.GetEmployeeTillNumber(_employeeId, _terminalId, false);
            }

            CalculateChangeToDistribute();
            if (_changeToDistribute == 0)
            {
                return;
            }

            DistributeChange();
            // Change left over means the candidate payments could not absorb it all, which is
            // reported as an error.
            if (_changeToDistribute > 0)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Lazy iterator: cash tenders that allow change are yielded as they are found, then other
        /// change-allowing tenders, then the rest, each group keeping its original order. Because
        /// the caller stops at zero, unused payments may never be read.
        /// </summary>
        private IEnumerable<IPayment> GetSortedPayments(IEnumerable<IPayment> payments)
        {
            var nonCashAllowChangePaysToProcess = new List<IPayment>();
            var noChangeAllowedPaysToProcess = new List<IPayment>();
            foreach (var payment in payments)
            {
                var tender = _settings.Tenders.GetById(payment.TenderId);
                if (tender.AllowChange && tender.Type == TenderType.Cash)
                {
                    yield return payment;
                }
                else if (tender.AllowChange)
                {
                    nonCashAllowChangePaysToProcess.Add(payment);
                }
                else
                {
                    noChangeAllowedPaysToProcess.Add(payment);
                }
            }

            foreach (var payment in nonCashAllowChangePaysToProcess)
            {
                yield return payment;
            }

            foreach (var payment in noChangeAllowedPaysToProcess)
            {
                yield return payment;
            }
        }

        /// <summary>
        /// The cast needs the payment to implement IEditablePayment, otherwise it throws
        /// InvalidCastException.
        /// </summary>
        private void SetChange(IPayment payment, decimal change, DateTime processTime)
        {
            ((IEditablePayment)payment).SetChange(change, processTime);
        }

        private void SetPaymentChange(IPayment payment)
        {
            decimal changeToDistribute;
            // In [33.05, 33.15), change is added on top of the existing change, capped by what
            // remains of the amount. Example: amount 10 with 3 change and 5 remaining adds 5,
            // giving 8.
            if (_state.CurrentStateVersion >= (decimal)33.05 && _state.CurrentStateVersion < (decimal)33.15)
            {
                changeToDistribute = Math.Min(payment.Amount - payment.Change, _changeToDistribute);
                SetChange(payment, changeToDistribute + payment.Change, _processTime);
            }
            else
            {
                // Otherwise the change replaces any existing value, capped by the amount. Example:
                // amount 10 with 15 remaining sets change to 10 and leaves 5.
                changeToDistribute = Math.Min(payment.Amount, _changeToDistribute);
                SetChange(payment, changeToDistribute, _processTime);
            }
            _changeToDistribute -= changeToDistribute;
            // Only change placed on cash payments reduces the cash adjustment total.
            if (payment.Type == PaymentType.Cash)
            {
                _totalCashAdjustmentAmount -= changeToDistribute;
            }
        }
    }
}
