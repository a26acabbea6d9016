/*
 * Carries the amount and tip amount of an adjust request to a payment device, beside the device
 * and extra data that the base request holds.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceAdjustRequest : PaymentDeviceBaseRequest
    {
        public decimal Amount { get; }
        public decimal TipAmount { get; }

        public PaymentDeviceAdjustRequest(
            IPaymentDevice paymentDevice,
            decimal amount,
            decimal tipAmount,
            NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
            Amount = amount;
            TipAmount = tipAmount;
        }
    }
}
