/*
 * Moves the non-cash payments of a delivery order between employees' tills by adding paired
 * adjustment details to each payment. A nonzero employee id assigns the payments to that
 * employee's first till. Zero unassigns them, sending each payment back to the employee and till
 * of its most recent TransferFrom detail. For each payment, the net amount and tip per till are
 * summed over its existing details, skipping checked-out or unknown tills. Each till still holding
 * a nonzero balance then gets a negative TransferFrom detail, matched by a positive TransferTo
 * detail for the target. Execute sets the target fields before the per-payment loop reads them.
 */
namespace Pos.State.Processing.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Collections.Generic;
    using Ordering;
    using Pos.Settings;
    using Pos.Utilities;

    /// <summary>
    /// Adjust payment(s) on a delivery order.
    /// </summary>
    internal class AssignDeliveryOrderPaymentsTask
    {
        /// <summary>
        /// Nonzero means assign to this employee; zero means unassign, in which case the target is
        /// read from each payment's own history.
        /// </summary>
        private readonly int _employeeId;
        private readonly Order _order;
        private readonly DateTime _paymentTime;
        private readonly IState _state;
        private readonly ILocationSettings _settings;
        // The employee and till number which the payment is being transferred to.
        private int _transferToEmployeeId;
        private int _transferToEmployeeTillNumber;
        private bool IsAssignment => _employeeId != 0;

        /// <summary>
        /// Initializes an instance of the <see cref="AssignDeliveryOrderPaymentsTask"/>.
        /// </summary>
        internal AssignDeliveryOrderPaymentsTask(int employeeId, Order order, IState state, ILocationSettings settings)
        {
            _employeeId = employeeId;
            _order = order.ArgumentNotNull(nameof(order));
            // Taken once at construction, so every detail this task adds carries the same
            // timestamp.
            _paymentTime = DateTime.UtcNow;
            _state = state.ArgumentNotNull(nameof(state));
            _settings = settings.ArgumentNotNull(nameof(settings));
        }

        /// <summary>
        /// Appends one adjustment detail, using the next detail id from the payment and a detail
        /// subclass that matches the payment type. The card- and check-specific fields are left
        /// null or zero.
        /// </summary>
        private void AddPaymentDetailAdjustment(IPayment payment, PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, int tillNumber, decimal tipAmount)
        {
            var id = payment.GetNextDetailId();
            PaymentDetail detail = null;
            switch (payment.Type)
            {
                case PaymentType.Cash:
                case PaymentType.External:
                case PaymentType.HouseAccount:
                case PaymentType.Check:
                case PaymentType.GiftCertificate:
                    detail = new PaymentDetail(adjustmentType, id, amount, employeeId, _paymentTime, tillNumber, tipAmount, true);
                    break;

                case PaymentType.CreditCard:
                    detail = new CreditCardPaymentDetail(adjustmentType, id, amount, employeeId, _paymentTime, tillNumber, tipAmount,
                                                       null, null, null, 0, null, null, null,
                                                       null, null, true);
                    break;

                case PaymentType.Debit:
                    detail = new DebitPaymentDetail(adjustmentType, id, amount, employeeId, _paymentTime, tillNumber, tipAmount,
                                                       null, null, true);
                    break;

                case PaymentType.GiftCard:
                    detail = new GiftCardPaymentDetail(adjustmentType, id, amount, employeeId, _paymentTime, tillNumber, tipAmount,
                                                       null, 0, null, null, null, true);
                    break;

                case PaymentType.Ebt:
                    detail = new Ordering.Payments.PaymentDetails.EbtCardPaymentDetail(adjustmentType, id, amount, employeeId, _paymentTime, tillNumber,
                                                                              tipAmount, null, null, 0, null, null, true);
                    break;

                default:
                    // Both calls from AddPaymentDetailAdjustments use the same payment type, so an
                    // unsupported type throws on the TransferFrom call, before either detail of
                    // the pair is added.
                    throw new NotSupportedException();
            }
            payment.AddDetail(detail);
        }

        /// <summary>
        /// Writes a balanced pair: the source till gets minus the amount and tip, and the target
        /// till in the _transferTo fields gets plus the same, so the payment's net total does not
        /// change.
        /// </summary>
        private void AddPaymentDetailAdjustments(IPayment payment, decimal amount, int transferFromEmployeeId, int transferFromTillNumber, decimal tipAmount)
        {
            AddPaymentDetailAdjustment(payment, PaymentDetailAdjustmentType.TransferFrom, -amount, transferFromEmployeeId, transferFromTillNumber, -tipAmount);
            AddPaymentDetailAdjustment(payment, PaymentDetailAdjustmentType.TransferTo, amount, _transferToEmployeeId, _transferToEmployeeTillNumber, tipAmount);
        }

        /// <summary>
        /// Sums amounts and tips per till over every detail except Change details, then keeps only
        /// tills whose sum is nonzero. Example: an original detail of 20 on till 5 followed by a
        /// TransferFrom of -20 on till 5 and a TransferTo of 20 on till 9 nets till 5 to 0, leaving
        /// only till 9.
        /// </summary>
        private TillNumberInformation AssignDeliveryOrderPaymentDetails(IEnumerable<PaymentDetail> details)
        {
            var amountByTillNumber = new Dictionary<int, decimal>();
            var tillNumberInformation = new TillNumberInformation();
            var tipAmountByTillNumber = new Dictionary<int, decimal>();
            foreach (var detail in details.Where(i => i.AdjustmentType != PaymentDetailAdjustmentType.Change))
            {
                CalculateTillNumberInformation(amountByTillNumber, tillNumberInformation.EmployeeIdByTillNumber, detail.Amount, detail.EmployeeId, detail.TillNumber);
                // A tip counts toward the till that paid it out when one is recorded; otherwise it
                // counts toward the detail's own till.
                var tipTillNumber = detail.TipPaidOutTillNumber ?? detail.TillNumber;
                CalculateTillNumberInformation(tipAmountByTillNumber, tillNumberInformation.EmployeeIdByTillNumber, detail.TipAmount, detail.EmployeeId, tipTillNumber);
            }

            // Keep track of Non-zero till numbers so we do not create 0-value adjustment payments
            var nonZeroAmountTillNumbers = amountByTillNumber.Where(i => i.Value != decimal.Zero).Select(i => i.Key);
            tillNumberInformation.NonZeroAmountTillNumbers.AddRange(nonZeroAmountTillNumbers);

            // Keep track of amount & tip amount separately so we don't needlessly create 0-value tip adjustments
            var nonZeroTipAmountTillNumbers = tipAmountByTillNumber.Where(i => i.Value != decimal.Zero).Select(i => i.Key);
            tillNumberInformation.NonZeroTipAmountTillNumbers.AddRange(nonZeroTipAmountTillNumbers);

            return tillNumberInformation;
        }

        /// <summary>
        /// _transferToEmployeeId and _transferToEmployeeTillNumber are shared fields, so during
        /// unassignment they are overwritten for each payment before that payment's adjustments are
        /// written.
        /// </summary>
        private void AssignDeliveryOrderPayments(IPayment[] payments)
        {
            foreach (var payment in payments)
            {
                if (!IsAssignment)
                {
                    // If payment is being unassigned, determine which employee & till the payment is being transferred to.
                    var transferDetail = payment.Details.OrderBy(i => i.Id).LastOrDefault(i => i.AdjustmentType == PaymentDetailAdjustmentType.TransferFrom);
                    if (transferDetail == null)
                    {
                        continue;
                    }
                    _transferToEmployeeId = transferDetail.EmployeeId;
                    _transferToEmployeeTillNumber = transferDetail.TillNumber;

                    // An unknown till also counts as checked out, so money is never sent back to a
                    // till that cannot be found.
                    if (IsTillCheckedOut(_transferToEmployeeTillNumber))
                    {
                        continue;
                    }
                }

                var tillNumberInformation = AssignDeliveryOrderPaymentDetails(payment.Details);
                // A till can appear in both sets; Distinct keeps one adjustment pair per till, and
                // ascending order makes the detail ids follow till number.
                foreach (var transferFromTillNumberKey in tillNumberInformation.NonZeroAmountTillNumbers.Concat(tillNumberInformation.NonZeroTipAmountTillNumbers).OrderBy(i => i).Distinct())
                {
                    if (!tillNumberInformation.EmployeeIdByTillNumber.TryGetValue(transferFromTillNumberKey, out var employeeId))
                    {
                        continue;
                    }

                    // The whole payment amount and tip are moved, not the till's summed balance.
                    // Example: a payment of 20 with a 3 tip, sitting on till 9, gets TransferFrom
                    // -20/-3 on till 9 and TransferTo 20/3 on the target till.
                    var amount = tillNumberInformation.NonZeroAmountTillNumbers.Contains(transferFromTillNumberKey) ? payment.Amount : 0M;
                    var tipAmount = tillNumberInformation.NonZeroTipAmountTillNumbers.Contains(transferFromTillNumberKey) ? payment.TipAmount : 0M;
                    AddPaymentDetailAdjustments(payment, amount, employeeId, transferFromTillNumberKey, tipAmount);
                }
            }
        }

        /// <summary>
        /// Tills that are checked out or missing are never added, so their balances are never
        /// moved.
        /// </summary>
        private void CalculateTillNumberInformation(Dictionary<int, decimal> amountByTillNumber, Dictionary<int, int> employeeIdByTillNumber, decimal amount, int employeeId, int tillNumber)
        {
            if (IsTillCheckedOut(tillNumber))
            {
                return;
            }
            if (amountByTillNumber.ContainsKey(tillNumber))
            {
                amountByTillNumber[tillNumber] += amount;
            }
            else
            {
                amountByTillNumber.Add(tillNumber, amount);
            }

            // This is set by both the amount call and the tip call, so a till's employee is the
            // one on the last detail that touched it.
            employeeIdByTillNumber[tillNumber] = employeeId;
        }

        /// <summary>
        /// Executes the <see cref="AssignDeliveryOrderPaymentsTask"/>.
        /// </summary>
        internal void Execute()
        {
            // Cash payments are never reassigned; with no other active payments there is nothing
            // to do.
            var payments = _order.GetActivePaymentsExcludingPaymentType(PaymentType.Cash).ToArray();
            if (payments.Length == 0)
            {
                return;
            }

            if (IsAssignment)
            {
                // If payment is being assigned, the employee and till number are the ones being transferred to.
                _transferToEmployeeId = _employeeId;
                var employeeState = _state.GetEmployeeState(_transferToEmployeeId);
                // An employee with no state or no till falls back to till 0.
                _transferToEmployeeTillNumber = employeeState?.TillNumbers.FirstOrDefault() ?? 0;
            }

            AssignDeliveryOrderPayments(payments);
        }

        private bool IsTillCheckedOut(int tillNumber)
        {
            // A null lookup yields true, so unknown till numbers are treated as checked out.
            return _state.Tills.GetByNumber(tillNumber)?.CheckedOut ?? true;
        }

        private class TillNumberInformation
        {
            internal Dictionary<int, int> EmployeeIdByTillNumber { get; } = new Dictionary<int, int>();

            internal HashSet<int> NonZeroAmountTillNumbers { get; } = new HashSet<int>();

            internal HashSet<int> NonZeroTipAmountTillNumbers { get; } = new HashSet<int>();
        }
    }
}
