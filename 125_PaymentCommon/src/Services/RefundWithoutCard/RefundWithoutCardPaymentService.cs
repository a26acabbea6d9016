/*
 * Decides how a card payment on an order is reversed: voided, refunded without the card, or not at
 * all. GetRefundWithoutCardTransactionType runs its checks in a fixed order and leaves user
 * prompts, refund-amount calculation and tender validation to the injected
 * IRefundWithoutCardHelper. When a refund is chosen, it stores the payment id and refund amount in
 * the order's additional data. SuppressPaymentTypeForRefundWithoutCard later reports true for any
 * order carrying a positive payment id there. Whether the feature is on comes only from the
 * injected device.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Syrator;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Microsoft.Extensions.Logging;
using Payment.Common.Resource;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Payment.Common.Services.RefundWithoutCard
{
    public class RefundWithoutCardPaymentService: IRefundWithoutCardPaymentService
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<RefundWithoutCardPaymentService> _logger;

        private const string ACCOUNT_NUMBER = "AccountNumber_Packed";
        private readonly IRefundWithoutCardPaymentDevice _refundWithoutCardPaymentDevice;
        private readonly IRefundWithoutCardHelper _refundWithoutCardHelper;

        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        #region Constructor

        /// <summary>
        /// Builds a RefundWithoutCardHelper from the same logger factory and passes it to the full
        /// constructor.
        /// </summary>
        public RefundWithoutCardPaymentService(ILoggerFactory loggerFactory, IRefundWithoutCardPaymentDevice refundWithoutCardPaymentDevice):
            this(loggerFactory, new RefundWithoutCardHelper(loggerFactory), refundWithoutCardPaymentDevice){}

        public RefundWithoutCardPaymentService(ILoggerFactory loggerFactory, IRefundWithoutCardHelper refundWithoutCardHelper, IRefundWithoutCardPaymentDevice refundWithoutCardPaymentDevice)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<RefundWithoutCardPaymentService>();
            // Only the logger factory is required; a null device makes IsRefundWithoutCardEnabled
            // return false.
            _refundWithoutCardHelper = refundWithoutCardHelper;
            _refundWithoutCardPaymentDevice = refundWithoutCardPaymentDevice;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This property indicates whether Refund Without Card is enabled or not
        /// </summary>
        public bool IsRefundWithoutCardEnabled
        {
            // Enabled only when a device is present and reports support; the setter discards any
            // assigned value.
            get => _refundWithoutCardPaymentDevice?.IsRefundWithoutCardSupported ?? false;
            set { } 
        }

        /// <summary>
        /// This method returns the Type of Refund To Process can be Void or None or Refund
        /// </summary>
        /// <param name="order"></param>
        /// <param name="payment"></param>
        /// <param name="isNonCashAdjustmentEnabled"></param>
        /// <returns></returns>
        public RefundVoidTransactionType GetRefundWithoutCardTransactionType(Order order, IPayment payment, bool isNonCashAdjustmentEnabled = false)
        {
            // Void is the default, so an exception thrown before the helper is asked still returns
            // Void.
            var refundOption = RefundVoidTransactionType.Void;
            try
            {
                // Refund orders, future orders and orders with a positive balance are always
                // voided rather than refunded.
                if (order.Refund || order.IsFutureOrder || order.Balance > 0)
                {
                    return refundOption;
                }

                // A missing or non-boolean value parses as false, so the payment is treated as not
                // pre-authorised.
                bool.TryParse(payment?.AdditionalData?.GetValue(PaymentDeviceField.IsPreAuthTransaction.ToString()), out var isPreAuthTransaction);
            
                //If the payment is a pre-auth transaction, do not refund from the charge card device
                if (isPreAuthTransaction)
                {
                    return refundOption;
                }
                
                var transactionId = payment?.AdditionalData?.GetValue(PaymentDeviceField.TransactionId.ToString());
                // Without a transaction id there is nothing to match a refund against, so None is
                // returned.
                if (string.IsNullOrWhiteSpace(transactionId))
                {
                    LogInformation($"Transaction ID: {transactionId}");
                    return RefundVoidTransactionType.None;
                }

                // Checked before IsRefundPayment, so a payment that already has a matching refund
                // shows an error and returns None.
                if (IsAlreadyRefundedPayment(order, payment))
                {
                    LogInformation("Payment is Already Refunded Payment");
                    _refundWithoutCardHelper.DisplayValidationMessage(Messages.PaymentRefundError);
                    return RefundVoidTransactionType.None;
                }
                
                // A payment that is itself a refund is voided, not refunded again.
                if (IsRefundPayment(payment))
                {
                    LogInformation("Payment is Refund Payment");
                    return RefundVoidTransactionType.Void;
                }
                
                // The helper is asked for an option only at this point; a Void or None from it is
                // returned unchanged.
                refundOption = _refundWithoutCardHelper.GetRefundOption();
                if (refundOption == RefundVoidTransactionType.Refund)
                {
                    var refundAmount = _refundWithoutCardHelper.CalculateRefundAmount(order, payment, isNonCashAdjustmentEnabled);
                    LogInformation($"Refund Amount : {refundAmount}");
                    // A zero amount shows a message and returns None before the order is changed.
                    if (refundAmount == 0)
                    {
                        _refundWithoutCardHelper.DisplayValidationMessage(Messages.ZeroRefundAmount);
                        return RefundVoidTransactionType.None;
                    }
                    // Stamping the order here is what later makes
                    // SuppressPaymentTypeForRefundWithoutCard return true for it.
                    SetAdditionalDataForRefundWithoutCardPayment(order, transactionId, refundAmount, payment.Id);
                    
                    var cardDetails = payment?.AdditionalData?.GetValue(ACCOUNT_NUMBER);
                    // The amount is formatted as currency in the current culture and shown with
                    // the account value stored on the payment.
                    _refundWithoutCardHelper.DisplayValidationMessage(string.Format(Messages.CardDetailsOnRefund, refundAmount.ToString("C"), cardDetails));
                }

            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            LogInformation($"Refund Options: {refundOption}");
            return refundOption;
        }
        
        /// <summary>
        /// This method retrieves whether the Payment is a refund payment or not from the payment additional data
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        public bool IsRefundPayment(IPayment payment)
        {
            var paymentAttempt = false;
            try
            {
                // bool.TryParse ignores case and surrounding whitespace, so "True" counts as true;
                // any other value, or no value, gives false.
                if (bool.TryParse(payment?.AdditionalData?.GetValue(PaymentDeviceField.IsRefundPayment.ToString()), out var refundPayment) && refundPayment)
                {
                    paymentAttempt = true;
                }
            }
            catch (Exception exception)
            {
                LogError(exception, exception.Message);
            }
            return paymentAttempt;
        }

        public bool SuppressPaymentTypeForRefundWithoutCard(Order order)
        {
            bool isPaymentSuppressed = false;
            try
            {
                if (order != null)
                {
                    // Only a RefundPaymentId that parses to a positive integer suppresses; a null
                    // order or an absent key gives false.
                    if (int.TryParse(order.AdditionalData?.GetValue(PaymentDeviceField.RefundPaymentId.ToString()), out var refundPaymentId) && refundPaymentId > 0)
                    {
                        isPaymentSuppressed = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogError(exception, exception.Message);
            }

            LogInformation($"Suppressed Payment: {isPaymentSuppressed}");
            return isPaymentSuppressed;
        }
        #endregion
        
        #region Private Methods
        
        private bool IsAlreadyRefundedPayment(Order order, IPayment payment)
        {
            var isAlreadyRefundedPayment = false;
            
            if (payment == null)
            {
                LogError("Payment is null");
            }
            
            try
            {
                var transactionId = payment.AdditionalData?.GetValue(PaymentDeviceField.TransactionId.ToString());
                // Candidate refunds are non-deleted, device-sourced payments with a negative
                // amount whose tender the helper accepts for this order.
                var charges = order?.Payments?.Where(p => !p.Deleted && p.Source == PaymentSource.PaymentDevice &&
                                                          _refundWithoutCardHelper.IsValidTenderType(p.TenderId, order.Id) && p.Amount < 0).ToList();
            
                if (!string.IsNullOrWhiteSpace(transactionId) && charges?.Count > 0)
                {
                    foreach (var charge in charges)
                    {
                        var refundTransactionId = charge.AdditionalData?.GetValue(PaymentDeviceField.RefundTransactionId.ToString());
                        // A match on any candidate's RefundTransactionId marks the payment as
                        // refunded; the loop continues, but the result cannot go back to false.
                        if (!string.IsNullOrWhiteSpace(refundTransactionId) && refundTransactionId == transactionId)
                        {
                            isAlreadyRefundedPayment = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            
            return isAlreadyRefundedPayment;
        }

        private void SetAdditionalDataForRefundWithoutCardPayment(Order order, string transactionId, decimal refundAmount, int paymentId)
        {
            try
            {
                if (order == null)
                {
                    LogError("Order is null");
                    return;
                }
                
                // AdditionalData is created when missing so the two values can be stored.
                if (order.AdditionalData == null)
                {
                    order.AdditionalData = new NameValuePairs();
                }
                
                // Both keys are cleared first so the values from this call replace any left by an
                // earlier refund choice on the same order.
                order.ClearAdditionalDataValue(PaymentDeviceField.RefundPaymentId.ToString());
                order.ClearAdditionalDataValue(PaymentDeviceField.RefundAmount.ToString());
                
                order.AdditionalData?.Add(PaymentDeviceField.RefundPaymentId.ToString(), paymentId.ToString());
                // Both values are stored as strings: the payment id as an integer, and the amount
                // through decimal.ToString in the current culture.
                order.AdditionalData?.Add(PaymentDeviceField.RefundAmount.ToString(), refundAmount.ToString());
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
        }

        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
        {
            var logMessage = string.IsNullOrWhiteSpace(message)
                ? $"{nameof(RefundWithoutCardPaymentService)} error in {callingMethod}"
                : $"{message}{Environment.NewLine}{nameof(RefundWithoutCardPaymentService)} error in {callingMethod}";
            _logger?.LogError(exception, logMessage);
        }
        
        /// <summary>
        /// Variant for errors that have no exception object, such as null inputs.
        /// </summary>
        private void LogError(string message = null, [CallerMemberName] string callingMethod = "")
        {
            var logMessage = string.IsNullOrWhiteSpace(message)
                ? $"{nameof(RefundWithoutCardPaymentService)} error in {callingMethod}"
                : $"{message}{Environment.NewLine}{nameof(RefundWithoutCardPaymentService)} error in {callingMethod}";
            _logger?.LogError(logMessage);
        }

        private void LogInformation(string message, [CallerMemberName] string callingMethod = "")
        {
            // Prefixes the caller's name, supplied by CallerMemberName, giving for example
            // "GetRefundWithoutCardTransactionType() - Refund Options: Refund".
            var logMessage = $"{callingMethod}() - {message}";
            _logger?.LogInformation(logMessage);
        }

        #endregion
    }
}
