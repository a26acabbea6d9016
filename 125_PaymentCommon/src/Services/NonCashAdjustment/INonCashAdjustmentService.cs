/*
 * Declares the non-cash adjustment operations. These cover reading the configured surcharge,
 * computing the adjustment for an order, adding it to or removing it from the order as a
 * surcharge, and resetting it. They also cover checking a payment method and a surcharge id, and
 * copying the adjustment into additional data for credit card and gift card audit events.
 */
using Syrator;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Payment.Common.Services.NonCashAdjustment
{
    public interface INonCashAdjustmentService
    {
        decimal NonCashAdjustmentAmount { get; set; }

        int AddNonCashAdjustment(long orderId, int surchargeId, decimal nonCashAdjustmentAmount, decimal nonCashApplicableAmount, NameValuePairs additionalData);

        /// <summary>
        /// Returns the adjustment and hands back the surcharge id and applicable amount through out
        /// parameters. These values match arguments that AddNonCashAdjustment takes.
        /// </summary>
        decimal CalculateNonCashAdjustmentAmount(long orderID, decimal amount, out int surchargeId, out decimal nonCashApplicableAmount);

        Surcharge GetNonCashAdjustmentSurchargeFromSettings();

        OrderSurcharge GetNonCashAdjustmentSurchargeFromOrder(long orderId);

        void AddNonCashAdjustmentToAdddtionalData(NameValuePairs nameValuePairs, Dictionary<string, string> additionalData, Pos.Auditing.CreditCardAuditEventType auditEventType);

        void AddNonCashAdjustmentToAdddtionalData(NameValuePairs nameValuePairs, Dictionary<string, string> additionalData, Pos.Auditing.GiftCardAuditEventType auditEventType);
        
        int GetOrderSurchargeId(NameValuePairs additionalData);

        bool IsApplyNonCashAdjustmentOnOrder(long orderId, int surchargeId, out decimal amount);

        bool IsNonCashAllowedForPaymentMethod(PaymentMethod? paymentMethod);

        bool ResetNonCashAdjustmentSurcharge(long orderId);
        
        void RemoveNonCashAdjustment(long orderId, int orderSurchargeId);

        bool ValidNonCashAdjustmentSurcharge(int surchargeId);
    }
}
