/*
 * Checks whether a set of orders can be assigned to, or taken from, a delivery driver identified
 * by employee id. The driver's till is checked once up front. For each order found, a positive
 * employee id with no open till shows a message and stops the check with false. Otherwise, each
 * active non-gift-card payment is grouped by till from its non-void details, and every till with a
 * nonzero amount or tip that is checked out adds an entry to one shared Validator. At the end, an
 * empty Validator returns true; otherwise the user sees the collected entries and must choose OK
 * to continue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Syrator.Collections.Generic;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.TillManagement;
using Pos.Utilities;
using Pos.Windows.Enums;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering.Tasks
{
    public class ValidateDeliveryOrderAssignmentTask
    {
        private readonly IClientInterface _clientInterface;
        private readonly int _employeeId;
        private readonly IEnumerable<long> _orderIds;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// One Validator accumulates entries across all orders and payments, so calling Execute a
        /// second time would add the same entries again.
        /// </summary>
        private readonly Validator _validator;

        internal ValidateDeliveryOrderAssignmentTask(IClientInterface clientInterface, int employeeId, IEnumerable<long> orderIds)
        {
            _clientInterface = clientInterface.ArgumentNotNull(nameof(clientInterface));
            _settings = _clientInterface.Settings;
            _state = _clientInterface.State;
            _employeeId = employeeId;
            _orderIds = orderIds.ArgumentNotNull(nameof(orderIds));
            _validator = new Validator(employeeId);
        }

        internal bool Execute()
        {
            return ValidateOrderAssignments();
        }

        private bool PromptUser()
        {
            if (_validator.IsValid)
                return true;

            return PosClientMessageBox.Show(_validator.GetValidationMessages(), MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        private bool ValidateEmployeeTill()
        {
            // The till counts as valid only if it exists and is not checked out.
            int tillNumber = TillHelper.GetEmployeeTillNumberOnTerminal(_employeeId, _clientInterface.CurrentTerminalId, _state, _settings);
            Till till = _state.Tills.GetByNumber(tillNumber);
            return till != null && !till.CheckedOut;
        }

        private bool ValidateOrderAssignments()
        {
            // The till check is computed once before the loop. Its result matters only when the
            // employee id is positive and at least one order is found.
            bool validateEmployeeTill = ValidateEmployeeTill();

            foreach (long orderId in _orderIds)
            {
                var order = _state.Orders.GetById(orderId);
                // Unknown order ids are skipped without any message.
                if (order == null) continue;
                // An employee id of 0 skips the till requirement entirely. A missing till blocks
                // the whole assignment before any payment prompt is shown.
                if (_employeeId > 0 && !validateEmployeeTill)
                {
                    PosClientMessageBox.Show(UserMessages.DriverMustHaveTill);
                    return false;
                }
                // Gift card payments are never reported, and orders left with no other active
                // payments are skipped.
                IPayment[] payments = order.GetActivePaymentsExcludingPaymentType(PaymentType.GiftCard).ToArray();
                if (payments.Length == 0)
                    continue;

                ValidatePaymentAssignments(order, payments);
            }

            return PromptUser();
        }

        private void ValidatePaymentAssignments(Order order, IPayment[] payments)
        {
            foreach (IPayment payment in payments)
            {
                var paymentDetailInformation = ValidatePaymentDetailAssignments(payment.Details);

                // Combines the amount tills and tip tills in sorted order without duplicates, so a
                // till present in both sets yields a single entry showing both values.
                IEnumerable<int> tillNumbers = paymentDetailInformation.NonZeroAmountTillNumbers
                    .Concat(paymentDetailInformation.NonZeroTipAmountTillNumbers)
                    .OrderBy(i => i)
                    .Distinct();

                foreach (var tillNumber in tillNumbers)
                {
                    // A till number with no till record is treated as not checked out.
                    var checkedOutTill = _state.Tills.GetByNumber(tillNumber)?.CheckedOut ?? false;
                    if (!checkedOutTill)
                        continue;
                    
                    // Each entry reports the payment's full Amount or TipAmount, not the per-till
                    // sums computed in ValidatePaymentDetailAssignments.
                    decimal? amount = paymentDetailInformation.NonZeroAmountTillNumbers.Contains(tillNumber) 
                        ? payment.Amount 
                        : (decimal?) null;
                    
                    string tenderName = _settings.Tenders.GetNameById(payment.TenderId);

                    decimal? tipAmount = paymentDetailInformation.NonZeroTipAmountTillNumbers.Contains(tillNumber) 
                        ? payment.TipAmount 
                        : (decimal?) null;

                    _validator.AddValidationMessage(amount, order, tenderName, tillNumber, tipAmount, _clientInterface);
                }
            }
        }
        
        /// <summary>
        /// Void details are skipped. Amounts are summed by TillNumber, and tips by
        /// TipPaidOutTillNumber when set, else by TillNumber. For example, details (till 1, 10, tip
        /// 2 paid out at till 4) and (till 1, -10, tip 0) give amounts {1:0} and tips {1:0, 4:2},
        /// so only till 4 is flagged, for its tip.
        /// </summary>
        private PaymentDetailInformation ValidatePaymentDetailAssignments(IEnumerable<PaymentDetail> paymentDetails)
        {
            var amounts = new Dictionary<int, decimal>();
            var tipAmounts = new Dictionary<int, decimal>();
            
            foreach (var detail in paymentDetails.Where(i => i.AdjustmentType != PaymentDetailAdjustmentType.Void))
            {
                var amount = detail.Amount;
                var tipAmount = detail.TipAmount;

                var tillNumber = detail.TillNumber;
                if (amounts.ContainsKey(tillNumber))
                    amounts[tillNumber] += amount;
                else
                    amounts.Add(tillNumber, amount);
                
                int tipTillNumber = detail.TipPaidOutTillNumber ?? detail.TillNumber;
                if (tipAmounts.ContainsKey(tipTillNumber))
                    tipAmounts[tipTillNumber] += tipAmount;
                else
                    tipAmounts.Add(tipTillNumber, tipAmount);
            }

            // These are lazy queries over the dictionaries and are evaluated when
            // PaymentDetailInformation copies them into its sets.
            IEnumerable<int> nonZeroAmountTillNumbers = amounts.Where(i => i.Value != decimal.Zero).Select(i => i.Key);
            IEnumerable<int> nonZeroTipAmountsTillNumbers = tipAmounts.Where(i => i.Value != decimal.Zero).Select(i => i.Key);

            return new PaymentDetailInformation(nonZeroAmountTillNumbers, nonZeroTipAmountsTillNumbers);
        }

        private class PaymentDetailInformation
        {
            internal HashSet<int> NonZeroAmountTillNumbers { get; } = new HashSet<int>();

            internal HashSet<int> NonZeroTipAmountTillNumbers { get; } = new HashSet<int>();

            internal PaymentDetailInformation(IEnumerable<int> nonZeroAmountTillNumbers, IEnumerable<int> nonZeroTipAmountTillNumbers)
            {
                NonZeroAmountTillNumbers.AddRange(nonZeroAmountTillNumbers);
                NonZeroTipAmountTillNumbers.AddRange(nonZeroTipAmountTillNumbers);
            }
        }

        /// <summary>
        /// Collects one entry per checked-out till per payment and reports itself valid while
        /// nothing has been appended.
        /// </summary>
        private class Validator
        {
            private readonly HashSet<int> _tillNumbers = new HashSet<int>();
            private readonly StringBuilder _validationMessage = new StringBuilder();
            private readonly int _employeeId;

            private int _paymentCount;

            internal bool IsValid
            {
                get { return _validationMessage.Length == 0; }
            }

            internal Validator(int employeeId)
            {
                _employeeId = employeeId;
            }

            internal void AddValidationMessage(decimal? amount, Order order, string tenderName, int tillNumber, decimal? tipAmount, IClientInterface clientInterface)
            {
                // This counts entries rather than distinct payments, so one payment touching two
                // checked-out tills counts as 2 and selects the plural wording.
                _paymentCount++;
                _tillNumbers.Add(tillNumber);

                _validationMessage.Append("  • " + UserMessages.OrderId + ": ");
                _validationMessage.AppendLine(order.GetIdFormatted(clientInterface.GroupSettings));

                _validationMessage.Append("    • " + UserMessages.TillNumber + ": ");
                _validationMessage.AppendLine(TillHelper.GetDisplayableTillNumber(tillNumber));

                if (amount.HasValue)
                {
                    _validationMessage.Append("      • " + tenderName + ": ");
                    _validationMessage.AppendLine(amount.Value.ToString("C"));
                }

                if (tipAmount.HasValue)
                {
                    _validationMessage.Append("      • " + tenderName + " (" + UserMessages.Tip + "): ");
                    _validationMessage.AppendLine(tipAmount.Value.ToString("C"));
                }
            }

            internal string GetValidationMessages()
            {
                // The singular or plural till wording depends on how many distinct tills were
                // reported.
                string tillNumberMessage = _tillNumbers.Count == 1 
                    ? UserMessages.CheckedOutTill 
                    : UserMessages.CheckedOutTills;

                // An employee id of 0 means payments are moving from a driver; any other id means
                // they are moving to one.
                string directionOfTransfer = _employeeId == 0
                    ? UserMessages.FromDriver
                    : UserMessages.ToDriver;

                string paymentCountMessage;
                string paymentActionMessage;

                if (_paymentCount == 1)
                {
                    paymentCountMessage = UserMessages.NonTransferablePayment;
                    paymentActionMessage = UserMessages.PaymentNotTransferred + " " + directionOfTransfer;
                }
                else
                {
                    paymentCountMessage = UserMessages.NonTransferablePayments;
                    paymentActionMessage = UserMessages.PaymentsNotTransferred + " " + directionOfTransfer;
                }

                // The message is built as a heading line, then the bulleted entries, then the
                // not-transferred notice followed by the continue prompt.
                var sb = new StringBuilder();
                sb.AppendLine(paymentCountMessage + " " + tillNumberMessage + ":");
                sb.Append(_validationMessage);
                sb.AppendLine(paymentActionMessage + " " + UserMessages.ContinuePrompt);

                return sb.ToString();
            }
        }
    }
}
