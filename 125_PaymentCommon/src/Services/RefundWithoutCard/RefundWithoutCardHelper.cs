/*
 * Supports refunding or voiding a payment without the card. It asks the user to choose Void or
 * Refund, works out how much may go back, checks that the payment's tender is a credit card and
 * shows messages. CalculateRefundAmount can cap the amount using a non-cash adjustment read as
 * JSON from the payment's additional data. Except DisplayValidationMessage, every public method
 * catches its own exceptions and logs them through LogError with the caller's name and the order
 * ID. It then returns None, false, or the amount reached so far instead of throwing.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Payment.Common.Models;
using Pos;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Controls;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using IPayment = Pos.State.Ordering.IPayment;
using Order = Pos.State.Order;

namespace Payment.Common.Services.RefundWithoutCard
{
    /// <summary>
    /// Class which is providing the helper methods to process the refund/void without card transactions
    /// </summary>
    internal class RefundWithoutCardHelper : IRefundWithoutCardHelper
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<RefundWithoutCardHelper> _logger;

        /// <summary>
        /// Gets the ClientInterface.
        /// </summary>
        private ClientInterface ClientInterface => (ClientInterface)PosWindowsClient.ClientInterface;

        public RefundWithoutCardHelper(ILoggerFactory loggerFactory)
        {
            // A null factory fails at construction, so _logger is set on every instance that
            // exists.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<RefundWithoutCardHelper>();
        }



        /// <summary>
        /// Gets the type of refund option user selected
        /// </summary>
        /// <returns>refund option</returns>
        public RefundVoidTransactionType GetRefundOption()
        {
            try
            {
                // With the OK button hidden, the user answers by picking one of the
                // transaction-type buttons.
                var buttonChooserDialog = new ButtonChooserDlg
                {
                    ShowOKButton = false,
                    Title = Payment.Common.Resource.Messages.SelectTransactionType
                };

                // One button is added per enum value except None, labelled with the value's name
                // and tagged with its integer value.
                foreach (var transactionType in Enum.GetValues(typeof(RefundVoidTransactionType)))
                {
                    if (transactionType.ToString() != RefundVoidTransactionType.None.ToString())
                    {
                        ButtonChoice button = new ButtonChoice
                        {
                            Label = transactionType.ToString(),
                            Tag = (int)transactionType
                        };

                        buttonChooserDialog.ButtonChoices.Add(button);
                    }
                }

                // If Show returns false or the selection is not an int, control falls through to
                // the None return.
                if (buttonChooserDialog.Show() && buttonChooserDialog.SelectedItem != null
                    && buttonChooserDialog.SelectedItem is int)
                {
                    // A tag of 0 (the Void button) maps to Void. Any other selected tag maps to
                    // Refund.
                    var refundType = ((int)buttonChooserDialog.SelectedItem == (int)RefundVoidTransactionType.Void)
                        ? RefundVoidTransactionType.Void
                        : RefundVoidTransactionType.Refund;

                    return refundType;
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }

            // None means the dialog was dismissed, nothing usable was selected, or an exception
            // was logged.
            return RefundVoidTransactionType.None;
        }

        /// <summary>
        /// Calculate the amount that can be refunded by comparing the order change amount and selected payment amount
        /// </summary>
        /// <param name="order">selected order</param>
        /// <param name="payment">selected payment</param>
        /// <returns>refund/void amount</returns>
        public decimal CalculateRefundAmount(Order order, IPayment payment, bool isNonCashAdjustmentEnabled = false)
        {
            // Starting at zero means an order with neither change nor overpayment gives a refund
            // of 0.
            decimal refundAmount = 0.0M;
            try
            {
                // returning order change amount instead of payment amount,
                // because need to process the refund for corresponding order balance

                if (order.Change != 0)
                {
                    // Change takes precedence over overpayment, and the refund is the smaller of
                    // change and payment amount. For example, change 5.00 on a 20.00 payment gives
                    // 5.00, and change 25.00 gives 20.00.
                    if (order.Change < payment.Amount)
                    {
                        refundAmount = order.Change;
                    }
                    else
                    {
                        refundAmount = payment.Amount;
                    }
                }
                else if (order.Overpayment != 0)
                {
                    // Overpayment is only used when change is zero, with the same
                    // smaller-of-the-two rule.
                    if (order.Overpayment < payment.Amount)
                    {
                        refundAmount = order.Overpayment;
                    }
                    else
                    {
                        refundAmount = payment.Amount;
                    }
                }

                //if non-cash adjustment is enabled, adjust refund amount
                if (isNonCashAdjustmentEnabled)
                {
                    // The cap is the payment minus the absolute adjustment. For example, a 20.00
                    // payment with a 0.60 adjustment caps at 19.40, so a 5.00 refund stays 5.00
                    // but a 20.00 refund drops to 19.40.
                    var refundAmountWithoutAdjustment = payment.Amount - GetNonCashAdjustmentDetailFromPayment(payment, order.Id);
                    if (refundAmount > refundAmountWithoutAdjustment)
                    {
                        refundAmount = refundAmountWithoutAdjustment;
                    }
                }

            }
            catch (Exception ex)
            {
                // After an exception the method returns whatever refundAmount held when the
                // failure happened.
                LogError(ex, ex.Message, orderId: order.Id.ToString());
            }

            return refundAmount;
        }

        /// <summary>
        /// Display the validation messages to the user in popup screen
        /// </summary>
        /// <param name="message">message which needs to be displayed to the user</param>
        public void DisplayValidationMessage(string message)
        {
            PosClientMessageBox.Show(message, MessageBoxButton.OK);
        }

        /// <summary>
        /// Validates the tender type.
        /// </summary>
        public bool IsValidTenderType(int tenderId, decimal orderId)
        {
            bool isValidType = false;

            try
            {
                // An unknown tender id that yields null leads to false below rather than an
                // exception.
                var tender = ClientInterface.State.Tenders.GetById(tenderId);

                // Only the CreditCard tender type is accepted; every other type returns false.
                if (tender != null && tender.Type == TenderType.CreditCard)
                {
                    isValidType = true;
                }
            }
            catch (Exception ex)
            {
                isValidType = false;
                LogError(ex, $"Tender type is not valid - {ex.Message}", orderId: orderId.ToString());
            }

            return isValidType;
        }

        /// <summary>
        /// Get the non-cash adjustment amount
        /// </summary>
        private decimal GetNonCashAdjustmentDetailFromPayment(IPayment payment, decimal orderId)
        {
            decimal nonCashAdjustmentAmount = 0.0M;

            if(payment == null)
            {
                // Logging does not stop the method; a null payment then throws inside the try,
                // which is caught and logged again, and 0 is returned.
                LogError(null, $"Payment is null", orderId: orderId.ToString());
            }

            try
            {
                // A missing AdditionalData collection or key gives a null string, so the
                // adjustment stays 0.
                var nonCashAdjustmentDetailString = payment.AdditionalData?.GetValue(nameof(PaymentDeviceField.NonCashAdjustmentDetails));

                if (!string.IsNullOrWhiteSpace(nonCashAdjustmentDetailString))
                {
                    var nonCashAdjustmentDetails = JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(nonCashAdjustmentDetailString);
                    if (nonCashAdjustmentDetails != null)
                    {
                        // Math.Abs makes the stored sign irrelevant: -0.60 and 0.60 both give
                        // 0.60.
                        nonCashAdjustmentAmount = Math.Abs(nonCashAdjustmentDetails.NonCashAdjustmentAmount);
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed JSON is logged here, and the adjustment falls back to 0.
                LogError(ex, ex.Message, orderId: orderId.ToString());
            }

            return nonCashAdjustmentAmount;
        }

        /// <summary>
        /// Log the error
        /// </summary>
        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "", string orderId = "")
        {
            // A blank message gives only the context line; otherwise the message comes first, then
            // a newline and the context line. The compiler fills callingMethod with the caller's
            // name, for example CalculateRefundAmount.
            var loggerErrorMessage = string.IsNullOrWhiteSpace(message) ?
                $"RefundWithoutCardPaymentService error in {callingMethod} for Order ID : {orderId}" :
                $"{message + Environment.NewLine}RefundWithoutCardPaymentService error in {callingMethod} for Order ID : {orderId}";

            _logger?.LogError(exception, loggerErrorMessage);
        }

    }
}
