using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.TillManagement;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Controls.Panels.AdjustTips;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.Helper
{
    public static class AdjustmentHelper
    {
        /// <summary>
        /// Get the list of tender items for tip adjustments.  When it is a PayAtTable server, also include PAT tender types.
        /// </summary>
        /// <param name="paymentDeviceService">used to determine PayAtTable</param>
        /// <returns>a <see cref="TippablePaymentTuple" /> array containing orders and payment objects for a given payment</returns>
        public static TippablePaymentTuple[] GetTippableSales(IPaymentDeviceService paymentDeviceService)
        {
            // Settings, state and employee are read once from the client so the whole scan uses
            // the same snapshot.
            ILocationSettings settings; IState state; int employeeId;
            {
                var clientInterface = PosWindowsClient.ClientInterface;
                settings = clientInterface.Settings;
                state = clientInterface.State;
                employeeId = clientInterface.CurrentEmployeeId;
            }

            bool canEmployeeAdjustTipsFromAnyTill = new EmployeeHelper(state, settings).CanEmployeeAdjustTipsFromAnyTill(employeeId);
            HashSet<int> tillNumbers = TillHelper.GetEmployeeOpenTillNumbers(employeeId, state);

            // An employee with no open till gets an empty list, even with the any-till privilege.
            if (tillNumbers.Count == 0)
            {
                return new TippablePaymentTuple[] { };
            }

            List<TippablePaymentTuple> detailOrderList = new List<TippablePaymentTuple>();

            var orders = state.Orders.GetOrdersByClosedTime();

            foreach (var order in orders)
            {
                // Refunds are never tip adjusted, and deleted or deposit payments are skipped.
                if (order.Refund)
                {
                    continue;
                }

                foreach (var payment in order.Payments.Where(i => !i.Deleted && !i.WasDeposit))
                {
                    // True when any part of the payment was taken on one of this employee's open
                    // tills; it is also passed on with the result.
                    bool tookPayment = payment.Details.Any(i => tillNumbers.Contains(i.TillNumber));

                    // Highest Level
                    // Allow to adjust if from any order (manager privilege) or
                    // Lower Levels
                    // if order is created by current employee or employee has taken payments in this order
                    if (canEmployeeAdjustTipsFromAnyTill || order.OwnerId == employeeId || tookPayment)
                    {
                        var tender = state.Tenders.GetById(payment.TenderId);
                        if (!tender.AllowTips)
                        {
                            continue;
                        }

                        // Payments via PAT that are not supported by the payment device should not be shown.
                        if (paymentDeviceService != null
                            && payment.Source == PaymentSource.PayAtTable
                            && !paymentDeviceService.IsAdjustTipAmountSupported)
                        {
                            continue;
                        }

                        // Any detail on a checked-out till excludes the payment, since that till's
                        // totals are closed. An unknown till does not exclude it.
                        if (payment.Details.Any(pd =>
                        {
                            return state.Tills.GetByNumber(pd.TillNumber)?.CheckedOut ?? false;
                        }))
                        {
                            continue;
                        }

                        switch (tender.Type)
                        {
                            case TenderType.CreditCard:
                                {
                                    // Card tips can be adjusted only on authorized tenders or
                                    // where register adjustment is allowed.
                                    if (!tender.RequiresAuthorization && !tender.AllowTipAdjustOnRegister)
                                    {
                                        continue;
                                    }

                                    // Datacap and Hypercom require reference numbers for tip adjustments.
                                    var creditProvider = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>().GetCreditProviderName(PosWindowsClient.ClientInterface.Settings);
                                    if ((creditProvider?.Equals("Datacap", System.StringComparison.InvariantCultureIgnoreCase) == true ||
                                        creditProvider?.Equals("Hypercom", System.StringComparison.InvariantCultureIgnoreCase) == true) &&
                                        string.IsNullOrEmpty(((CreditCardPayment)payment).ReferenceNumber))
                                    {
                                        continue;
                                    }

                                    break;
                                }

                            case TenderType.Loyalty:
                                {
                                    if (!tender.AllowTipAdjustOnRegister)
                                    {
                                        continue;
                                    }

                                    break;
                                }

                            case TenderType.Cash:
                                {
                                    // Only cash payments from a normal source are filtered here;
                                    // other sources pass through.
                                    if (payment.Source == PaymentSource.Default &&
                                        ((tender.RequiresAuthorization && !tender.AllowTips) ||
                                        (!tender.RequiresAuthorization && (!tender.AllowTips || !tender.AllowTipAdjustOnRegister))))
                                    {
                                        // Ignore cash tender.
                                        // Only use cash tenders which allow tips to be entered or adjusted.
                                        continue;
                                    }

                                    break;
                                }

                            // Tender types other than card, loyalty and cash are never offered for
                            // tip adjustment.
                            default:
                                {
                                    continue;
                                }
                        }

                        detailOrderList.Add(new TippablePaymentTuple(payment, order, tookPayment));
                    }
                }
            }

            return detailOrderList.ToArray();
        }

        /// <summary>
        /// If the actual amounts and desired amounts are different, show an adjustment dialog.
        /// </summary>
        public static void ValidateAdjustmentAmounts(decimal actualAmount, decimal actualTipAmount, decimal desiredAmount, decimal desiredTipAmount)
        {
            // No dialog appears when both amounts already match what was asked for.
            if (actualAmount == desiredAmount &&
                actualTipAmount == desiredTipAmount)
            {
                return;
            }

            var message = new System.Text.StringBuilder();
            // The insufficient-funds line always leads, followed by a line for each amount that
            // changed, formatted as currency.
            message.AppendLine(UserMessages.InsufficientFunds);

            if (actualAmount != desiredAmount)
            {
                var msg = string.Format(UserMessages.AmountAdjustedTo, actualAmount.ToString("C"));
                message.AppendLine(msg);
            }

            if (actualTipAmount != desiredTipAmount)
            {
                var msg = string.Format(UserMessages.TipAmountAdjustedTo, actualTipAmount.ToString("C"));
                message.AppendLine(msg);
            }

            PosClientMessageBox.Show(message.ToString());
        }

        /// <summary>
        /// Validate that the tip does not exceed the maximum tip percent and if it does, whether
        /// it can be overridden.
        /// </summary>
        /// <param name="tip">the tip amount</param>
        /// <param name="amount">the amount to be tipped</param>
        /// <param name="tender">the tender with the maximum tip percent setting</param>
        /// <returns>whether the tip is valid</returns>
        public static bool ValidateTipPercent(decimal tip, decimal amount, Tender tender)
        {
            // A MaximumTipPercent of 0 turns the check off. Example: 20 percent on an amount of 50
            // allows tips up to 10, and a larger tip needs an override.
            if (tender.MaximumTipPercent != decimal.Zero && tip > (amount * (tender.MaximumTipPercent / 100)))
            {
                // The user may approve an override; a refusal makes the tip invalid.
                if (!OrderingFunctionHelper.CheckForOverrideMaxTipPercent(string.Format(UserMessages.MaximumTipPercent, tender.Name, tender.MaximumTipPercent.ToString("F0"))))
                {
                    // Invalid percent without override.
                    return false;
                }
            }
            return true;
        }
    }
}
