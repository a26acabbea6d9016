/*
 * Bundles the arguments of a payment adjustment into one object, which
 * IPaymentDeviceListenerService.AdjustTip takes.
 */
using Syrator;
using Pos.State.Ordering;

namespace Payment.Common.Models
{
    public class AdjustPayload
    {
        public NameValuePairs AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public long OrderId { get; set; }
        public IPayment Payment { get; set; }
        public decimal TipAmount { get; set; }

        /// <summary>
        /// The constructor takes payment, amount, tip, order id and extra data, in an order that
        /// differs from the property order.
        /// </summary>
        public AdjustPayload(IPayment payment, decimal amount, decimal tipAmount, long orderId, NameValuePairs additionalData)
        {
            Payment = payment;
            Amount = amount;
            TipAmount = tipAmount;
            OrderId = orderId;
            AdditionalData = additionalData;
        }
    }
}
