using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Loyalty pass, loyalty token and card token read by the device (Apple VAS).
    /// </summary>
    public class PaymentDeviceGetLoyaltyPaymentTokenResult : PaymentDeviceBaseResult
    {
        public string CardToken { get; }
        public string LoyaltyPass { get; }
        public string LoyaltyToken { get; }

        public PaymentDeviceGetLoyaltyPaymentTokenResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null)
            : base(resultCode, message, additionalData) { }

        public PaymentDeviceGetLoyaltyPaymentTokenResult(PaymentDeviceResultCode resultCode, string loyaltyPass, string loyaltyToken, string cardToken)
            : base(resultCode, null)
        {
            LoyaltyPass = loyaltyPass;
            LoyaltyToken = loyaltyToken;
            CardToken = cardToken;
        }
    }
}
