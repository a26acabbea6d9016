/*
 * Computes, applies and tracks a non-cash adjustment. This is a percentage surcharge, taken from
 * the first live NonCashAdjustment surcharge in the POS settings and charged on the card-type
 * share of a payment. CalculateNonCashAdjustmentAmount works the amount out from the order totals
 * and from the adjustment details stored on earlier payments. AddNonCashAdjustment puts it on the
 * order and writes a JSON detail record into the payment's additional data, which
 * GetOrderSurchargeId and RemoveNonCashAdjustment later read back to undo it. Refund orders reuse
 * the same calculation over the order total, and the audit helpers copy the stored record into
 * audit data, making the amount positive for voids.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Syrator;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Payment.Common.Models;
using Pos;
using Pos.Auditing;
using Pos.State.Ordering;
using Pos.Windows;

namespace Payment.Common.Services.NonCashAdjustment
{
    public class NonCashAdjustmentService: INonCashAdjustmentService
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<NonCashAdjustmentService> _logger;
        /// <summary>
        /// Set by callers and handed back once through NonCashAdjustmentAmount; no other member of
        /// this class reads or writes it.
        /// </summary>
        private decimal _nonCashAdjustmentAmount;
        /// <summary>
        /// Resolved on every access, so each call uses the client interface that is current at that
        /// moment.
        /// </summary>
        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        #region Constructor

        public NonCashAdjustmentService(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<NonCashAdjustmentService>();
        }

        #endregion
        
        #region Public Methods
        /// <summary>
        /// Get and clear the local non-cash adjustment amount. 
        /// </summary>
        public decimal NonCashAdjustmentAmount
        {
            // Reading consumes the value: a set of 1.50 followed by two reads yields 1.50 and then
            // 0.
            get
            {
                var value = _nonCashAdjustmentAmount;
                _nonCashAdjustmentAmount = 0;
                return value;
            }
            set => _nonCashAdjustmentAmount = value;
        }


        /// <summary>
        /// This method will return whether NonCash Adjustment is Allowed for a particular payment method or not.
        /// </summary>
        public bool IsNonCashAllowedForPaymentMethod(PaymentMethod? paymentMethod)
        {
            // A null method never qualifies; otherwise only credit card, debit card and online
            // payments do.
            if (!paymentMethod.HasValue)
            {
                return false;
            }

            return paymentMethod == PaymentMethod.CreditCard ||
                   paymentMethod == PaymentMethod.DebitCard || paymentMethod == PaymentMethod.Online;
        }

        /// <summary>
        /// This method will calculate and return NonCashAdjustmentAmount for the followings:
        /// - Order ID
        /// - Payable Amount for non-cash payment types
        /// Also return surchargeId from settings if NonCash Adjustment Surcharge configuration exists in settings for
        /// a type of surcharge which is Non-Cash Adjustment
        /// </summary>
        public decimal CalculateNonCashAdjustmentAmount(long orderID, decimal amount, out int surchargeId, out decimal nonCashApplicableAmount)
        {
            var nonCashAdjustmentAmount = 0.0M;
            // The out values are set before the try, so callers get 0 for both when the amount is
            // zero, when no non-cash surcharge is configured, or when an exception is caught
            // early.
            nonCashApplicableAmount = 0.0M;
            surchargeId = 0;
            try
            {
                // If amount is 0, then return 0
                if (Math.Abs(amount) == 0M)
                {
                    // A zero amount returns before the order or settings are read, leaving
                    // surchargeId at 0 and skipping the log line at the end.
                    return 0M;
                }
                var order = ClientInterface.Orders.GetById(orderID);
                // With no live NonCashAdjustment surcharge in settings nothing is calculated and
                // the result stays 0.
                var nonCashAdjustmentSurcharge = GetNonCashAdjustmentSurchargeFromSettings();
                if (nonCashAdjustmentSurcharge != null)
                {
                    surchargeId = nonCashAdjustmentSurcharge.Id;
                    var nonCashAdjustmentSurchargeRate = nonCashAdjustmentSurcharge.Amount;
                    // Orders without payments skip the scan, so both totals below fall back to 0.
                    var totalNonCashAdjustmentApplicableAmountDetails = order?.Payments?.Count > 0 ? GetTotalNonCashApplicableAmountFromPayments(order.Payments) : null;
                    var totalNonCashAdjustmentApplicableAmount = totalNonCashAdjustmentApplicableAmountDetails?.TotalNonCashAdjustmentApplicableAmount ?? 0.0M;
                    var totalApplicablePaymentAmount = totalNonCashAdjustmentApplicableAmountDetails?.TotalApplicablePaymentAmount ?? 0.0M;
                    // This is the share of the unpaid total that can carry the adjustment, as a
                    // percentage. The numerator is the subtotal less the applicable amount already
                    // charged on earlier adjusted payments and less the existing surcharges. The
                    // denominator is the total less those payments' amounts. Example: subtotal
                    // 100, total 108, and no surcharges or adjusted payments gives 100*100/108 ≈
                    // 92.59. A zero denominator throws DivideByZeroException, which the catch
                    // logs, and the method returns 0.
                    var applicablePercentage = (Math.Abs(order.SubTotal) - Math.Abs(totalNonCashAdjustmentApplicableAmount) - Math.Abs(order.SurchargeTotal)) * 100 /
                                               (Math.Abs(order.Total) - Math.Abs(totalApplicablePaymentAmount));
                    // Amount for which surchareg costs are Applicable
                    nonCashApplicableAmount = Math.Abs(amount) * applicablePercentage / 100;
                    // Non Cash Adjustment Amount
                    nonCashAdjustmentAmount = nonCashApplicableAmount * nonCashAdjustmentSurchargeRate / 100;
                    // Rounding to two places happens only for a positive result; a zero or
                    // negative rate leaves both values unrounded.
                    if (nonCashAdjustmentAmount > 0)
                    {
                        nonCashAdjustmentAmount = MoneyHelper.Round(nonCashAdjustmentAmount, RoundingMethod.Nearest, 2);
                        nonCashApplicableAmount = MoneyHelper.Round(nonCashApplicableAmount, RoundingMethod.Nearest, 2);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }

            // Logged on every path past the zero check, including after a caught exception.
            _logger?.LogInformation($"{nameof(CalculateNonCashAdjustmentAmount)}: Non-Cash Adjustment Amount: {nonCashAdjustmentAmount} for the Order ID: {orderID} and the Surcharge ID: {surchargeId}");
            return nonCashAdjustmentAmount;
        }

        /// <summary>
        /// This method will Non-Cash Adjustment to Order Surcharge
        /// </summary>
        public int AddNonCashAdjustment(long orderId, int surchargeId, decimal nonCashAdjustmentAmount, decimal nonCashApplicableAmount, NameValuePairs additionalData)
        {
            var orderSurchargeId = 0;
            try
            {
                // The surcharge is added first so that its order-surcharge id can go into the
                // detail record. If a later step fails, the surcharge stays on the order and its
                // id is still returned.
                orderSurchargeId = ClientInterface.AddSurcharge(orderId, surchargeId, ClientInterface.CurrentEmployeeId, nonCashAdjustmentAmount);
                var nonCashAdjustmentDetail = new NonCashAdjustmentDetail()
                {
                    SurchargeId = surchargeId, 
                    NonCashAdjustmentAmount = nonCashAdjustmentAmount, 
                    OrderSurchargeId = orderSurchargeId,
                    NonCashApplicableAmount = nonCashApplicableAmount
                };
                var nonCashAdjustmentDetailJson = JsonConvert.SerializeObject(nonCashAdjustmentDetail);
                // GetOrderSurchargeId, GetNonCashDetailFromPayment and the audit helpers read this
                // JSON back under the same key, so the property names of NonCashAdjustmentDetail
                // form the stored format.
                additionalData.Add(PaymentDeviceField.NonCashAdjustmentDetails.ToString(), nonCashAdjustmentDetailJson);
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            // 0 means the surcharge was not added, which RemoveNonCashAdjustment treats as nothing
            // to remove.
            return orderSurchargeId;
        }
        
        /// <summary>
        /// This method will remove Non-Cash Adjustment from Order Surcharge
        /// </summary>
        public void RemoveNonCashAdjustment(long orderId, int orderSurchargeId)
        {
            try
            {
                // Ids of 0 or below, as returned after a failed add or when no detail is stored,
                // are ignored.
                if (orderSurchargeId > 0)
                {
                    var ids = new IdList { orderSurchargeId };
                    ClientInterface.RemoveSurcharges(orderId, ids);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
        }
        
        /// <summary>
        /// This method retrieves Order Surcharge ID from JSON formatted data stored in the additional data
        /// </summary>
        public int GetOrderSurchargeId(NameValuePairs additionalData)
        {
            var nonCashAdjustmentDetailJson = additionalData.GetValue(PaymentDeviceField.NonCashAdjustmentDetails.ToString());
            if (!string.IsNullOrEmpty(nonCashAdjustmentDetailJson))
            {
                // There is no try here, so JSON that fails to parse throws to the caller, unlike
                // the other readers in this class.
                var nonCashAdjustmentDetail = JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(nonCashAdjustmentDetailJson);
                return nonCashAdjustmentDetail.OrderSurchargeId;
            }
            
            // 0 when the key is absent or empty, matching the value RemoveNonCashAdjustment skips.
            return 0;
        }

        /// <summary>
        /// This method will confirm whether surcharge ID is set to Non-Cash Adjustment Surcharge or not and return the result.
        /// </summary>
        public bool ValidNonCashAdjustmentSurcharge(int surchargeId)
        {
            var validNonCashAdjustmentSurcharge = false;
            try
            {
                // When no id matches, FirstOrDefault yields a default pair whose Value is null,
                // which the check below turns into false.
                var nonCashAdjustmentSurcharge = ClientInterface.Settings.Surcharges.FirstOrDefault(s => s.Value.Id == surchargeId).Value;
                // A deleted surcharge, or one of another type, is rejected even when its id
                // exists.
                if (nonCashAdjustmentSurcharge != null && nonCashAdjustmentSurcharge.Type == SurchargeType.NonCashAdjustment && !nonCashAdjustmentSurcharge.IsDeleted)
                {
                    validNonCashAdjustmentSurcharge = true;
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            
            return validNonCashAdjustmentSurcharge;
        }

        /// <summary>
        /// This method will check if the surcharge type of surchargeId is NonCashAdjustment then calculate
        /// non-cash adjustment amount for the orderId. This method will return true when surcharge id is type of NonCashadnjustment,
        /// otherwise return false. If it is type of NonCashAdjustment, then the calculated amount will be returned from amount variable.
        /// </summary>
        public bool IsApplyNonCashAdjustmentOnOrder(long orderId, int surchargeId, out decimal amount)
        {
            var canApplyNonCashAdjustmentOnOrder = false;
            amount = 0M;
            try
            {
                var surcharge = ClientInterface.Settings.Surcharges.FirstOrDefault(s => s.Value.Id == surchargeId);
                var order = ClientInterface.Orders.GetById(orderId);
                // Only refund orders with a NonCashAdjustment surcharge id qualify. The adjustment
                // is then calculated over the whole order total, and the settings surcharge id
                // returned by the calculation is discarded.
                if (order.Refund && surcharge.Value.Type == SurchargeType.NonCashAdjustment)
                {
                    var surchargeIdForChargeNonCashAdjustment = 0;
                    decimal nonCashApplicableAmount;
                    amount = CalculateNonCashAdjustmentAmount(orderId, order.Total, out surchargeIdForChargeNonCashAdjustment, out nonCashApplicableAmount);
                    // True is returned even when the calculated amount is 0.
                    canApplyNonCashAdjustmentOnOrder = true;
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }

            return canApplyNonCashAdjustmentOnOrder;
        }

        public bool ResetNonCashAdjustmentSurcharge(long orderId)
        {
            var isNonCashAdjustmentSurchargeReset = false;
            try
            {
                var order = ClientInterface.Orders.GetById(orderId);
                // Non-refund orders are left untouched and return false.
                if (order.Refund)
                {
                    var surcharge = GetNonCashAdjustmentSurchargeFromSettings();
                    if (surcharge != null)
                    {
                        // Only the first order surcharge matching the settings surcharge id is
                        // replaced.
                        var orderSurcharge = order.Surcharges.FirstOrDefault(s => s.SurchargeId == surcharge.Id);
                        if (orderSurcharge != null)
                        {
                            var ids = new IdList { orderSurcharge.Id };
                            // The old surcharge is removed before the amount is recalculated and a
                            // new one added. If AddSurcharge then fails, the order is left without
                            // this surcharge and the method returns false.
                            ClientInterface.RemoveSurcharges(order.Id, ids);

                            var surchargeIdForChargeNonCashAdjustment = 0;
                            decimal nonCashApplicableAmount;
                            var amount = CalculateNonCashAdjustmentAmount(order.Id, order.Total, out surchargeIdForChargeNonCashAdjustment, out nonCashApplicableAmount);
                            var orderSurchargeId = ClientInterface.AddSurcharge(order.Id, surcharge.Id, ClientInterface.CurrentEmployeeId, amount);
                            // Success depends only on AddSurcharge returning a positive id.
                            if (orderSurchargeId > 0)
                            {
                                isNonCashAdjustmentSurchargeReset = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }

            return isNonCashAdjustmentSurchargeReset;
        }

        /// <summary>
        /// Helper method to get a Non-Cash Surcharge from settings
        /// </summary>
        /// <returns>Surcharge object or null if not found</returns>
        public Surcharge GetNonCashAdjustmentSurchargeFromSettings()
        {
            // Picks the first live NonCashAdjustment surcharge in dictionary order; with none, the
            // default pair's Value is null, so null is returned.
            return ClientInterface.Settings.Surcharges
                .Where(s => s.Value.Type == SurchargeType.NonCashAdjustment && !s.Value.IsDeleted)
                .FirstOrDefault().Value;
        }

        public OrderSurcharge GetNonCashAdjustmentSurchargeFromOrder(long orderId)
        {
            // Each missing link returns null rather than throwing: a missing order is logged as a
            // warning, and a missing setting or order surcharge as information.
            var order = ClientInterface?.Orders?.GetById(orderId);
            if (order == null)
            {
                _logger?.LogWarning($"{nameof(GetNonCashAdjustmentSurchargeFromOrder)} - Order is null for OrderID: {orderId}");
                return null;
            }

            var surcharge = GetNonCashAdjustmentSurchargeFromSettings();
            if (surcharge == null)
            {
                _logger?.LogInformation($"{nameof(GetNonCashAdjustmentSurchargeFromOrder)} - Non-Cash Adjustment doesn't exist in the Settings for OrderId: {orderId}");
                return null;
            }

            var orderSurcharge = order.Surcharges.FirstOrDefault(s => s.SurchargeId == surcharge.Id);
            if (orderSurcharge == null)
            {
                _logger?.LogInformation($"{nameof(GetNonCashAdjustmentSurchargeFromOrder)} - Non-Cash Adjustment Surcharge for SurchargeId: {surcharge.Id} doesn't exist for OrderID: {orderId}");
                return null;
            }

            return orderSurcharge;
        }

        public void AddNonCashAdjustmentToAdddtionalData(NameValuePairs nameValuePairs, System.Collections.Generic.Dictionary<string, string> additionalData, CreditCardAuditEventType auditEventType)
        {
            // Copies the stored detail JSON from the payment's pairs into the audit dictionary;
            // nothing is added when the pairs are null or hold no detail.
            var nonCashAdjustmentDetail = nameValuePairs?.GetValue(PaymentDeviceField.NonCashAdjustmentDetails.ToString());
            if (string.IsNullOrWhiteSpace(nonCashAdjustmentDetail))
            {
                return;
            }
            
            // Convert the Non Cash Adjustment Amount to positive number in case of Voiding
            if (auditEventType == CreditCardAuditEventType.VoidSale)
            {
                nonCashAdjustmentDetail = GetNonCashAdjustmentDetail(nonCashAdjustmentDetail);
            }
            
            // Dictionary.Add throws ArgumentException if the key is already present, and this
            // method does not catch it.
            additionalData.Add(PaymentDeviceField.NonCashAdjustmentDetails.ToString(), nonCashAdjustmentDetail);
        }
        
        /// <summary>
        /// Same steps as the credit card overload, keyed on the gift card void event.
        /// </summary>
        public void AddNonCashAdjustmentToAdddtionalData(NameValuePairs nameValuePairs, System.Collections.Generic.Dictionary<string, string> additionalData, GiftCardAuditEventType auditEventType)
        {
            var nonCashAdjustmentDetail = nameValuePairs?.GetValue(PaymentDeviceField.NonCashAdjustmentDetails.ToString());
            if (string.IsNullOrWhiteSpace(nonCashAdjustmentDetail))
            {
                return;
            }
            
            // Convert the Non Cash Adjustment Amount to positive number in case of Voiding
            if (auditEventType == GiftCardAuditEventType.VoidSale)
            {
                nonCashAdjustmentDetail = GetNonCashAdjustmentDetail(nonCashAdjustmentDetail);
            }
            
            additionalData.Add(PaymentDeviceField.NonCashAdjustmentDetails.ToString(), nonCashAdjustmentDetail);
        }
        
        /// <summary>
        /// This method is helpful to convert Non cash adjustment Amount to Positive since Charge/Void for Charge Card and Gift Card processes require a positive amount in the I/O Document
        /// </summary>
        /// <param name="nonCashAdjustmentDetail"></param>
        /// <returns></returns>
        private string GetNonCashAdjustmentDetail(string nonCashAdjustmentDetail)
        {
            // Round-trips the JSON so only the amount changes: an amount of -1.50 is written back
            // as 1.50.
            var nonCashAdjustmentDetailObject = JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(nonCashAdjustmentDetail);
            nonCashAdjustmentDetailObject.NonCashAdjustmentAmount =
                Math.Abs(nonCashAdjustmentDetailObject.NonCashAdjustmentAmount);
            nonCashAdjustmentDetail = JsonConvert.SerializeObject(nonCashAdjustmentDetailObject);
            return nonCashAdjustmentDetail;
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// This method returns the Total Non Cash Applicable Amount from all the payment
        /// </summary>
        /// <param name="payments"></param>
        /// <returns></returns>
        private NonCashAdjustmentApplicablePaymentDetail GetTotalNonCashApplicableAmountFromPayments(System.Collections.Generic.ICollection<IPayment> payments)
        {
            NonCashAdjustmentApplicablePaymentDetail nonCashAdjustmentApplicablePaymentDetail = null;
            
            try
            {
                // Created before the loop, so the caller gets a non-null result holding whatever
                // was summed before any exception.
                nonCashAdjustmentApplicablePaymentDetail = new NonCashAdjustmentApplicablePaymentDetail();
                
                // Deleted payments are skipped, and only payments whose stored adjustment is
                // positive count toward either total.
                foreach (var payment in payments.Where(p => !p.Deleted))
                {
                    var nonCashDetail = GetNonCashDetailFromPayment(payment);
                    if (nonCashDetail != null && nonCashDetail.NonCashAdjustmentAmount > decimal.Zero)
                    {
                        //Total applicable amount with the non cash adjustment
                        nonCashAdjustmentApplicablePaymentDetail.TotalNonCashAdjustmentApplicableAmount += nonCashDetail?.NonCashApplicableAmount ?? decimal.Zero;

                        //Total amount of all the applicable payment 
                        nonCashAdjustmentApplicablePaymentDetail.TotalApplicablePaymentAmount += payment.Amount;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            
            return nonCashAdjustmentApplicablePaymentDetail;
        }

        /// <summary>
        /// Extract the Non Cash detail from the Payment additional data
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        private NonCashAdjustmentDetail GetNonCashDetailFromPayment(IPayment payment)
        {
            try
            {
                // A payment with no detail, or with JSON that fails to parse, yields null and so
                // counts as unadjusted.
                var nonCashDetailJson = payment?.AdditionalData?.GetValue(PaymentDeviceField.NonCashAdjustmentDetails.ToString());
                if (!string.IsNullOrWhiteSpace(nonCashDetailJson))
                {
                    return JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(nonCashDetailJson);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, ex.Message);
            }
            
            return null;
        }

        /// <summary>
        /// CallerMemberName fills in the calling method, so each log names the method that caught
        /// the error.
        /// </summary>
        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
        {
            var logMessage = string.IsNullOrEmpty(message)
                ? $"NonCashAdjustmentService error in {callingMethod}"
                : $"{message}{Environment.NewLine}NonCashAdjustmentService error in {callingMethod}";
            _logger?.LogError(exception, logMessage);
        }
        
        #endregion
    }
}
