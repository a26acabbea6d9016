/*
 * Carries the amount and loyalty identifier for a request to get a loyalty payment token, and
 * passes the device and any optional extra data to the shared base request.
 */
using Syrator.Hardware.PaymentDevice.Core.Interfaces;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceGetLoyaltyPaymentTokenRequest : PaymentDeviceBaseRequest
    {
        public string LoyaltyId { get; }
        public decimal Amount { get; }

        public PaymentDeviceGetLoyaltyPaymentTokenRequest(IPaymentDevice paymentDevice, decimal amount, string loyaltyId, NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
            Amount = amount;
            LoyaltyId = loyaltyId;
        }
    }
}
