using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// E-mail address the customer entered on the device; on failure the second value is the message.
    /// </summary>
    public class PaymentDeviceGetCustomerEmailAddressResult : PaymentDeviceBaseResult
    {
        public string EmailAddress { get; }

        public PaymentDeviceGetCustomerEmailAddressResult(PaymentDeviceResultCode resultCode, string emailAddressOrMessage, NameValuePairs additionalData = null)
            : base(resultCode, resultCode == PaymentDeviceResultCode.Success ? null : emailAddressOrMessage, additionalData)
        {
            if (resultCode == PaymentDeviceResultCode.Success)
            {
                EmailAddress = emailAddressOrMessage;
            }
        }
    }
}
