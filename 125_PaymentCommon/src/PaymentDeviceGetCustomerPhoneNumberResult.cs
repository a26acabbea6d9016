using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Phone number the customer entered on the device; on failure the second value is the message.
    /// </summary>
    public class PaymentDeviceGetCustomerPhoneNumberResult : PaymentDeviceBaseResult
    {
        public string PhoneNumber { get; }

        public PaymentDeviceGetCustomerPhoneNumberResult(PaymentDeviceResultCode resultCode, string phoneNumberOrMessage, NameValuePairs additionalData = null)
            : base(resultCode, resultCode == PaymentDeviceResultCode.Success ? null : phoneNumberOrMessage, additionalData)
        {
            if (resultCode == PaymentDeviceResultCode.Success)
            {
                PhoneNumber = phoneNumberOrMessage;
            }
        }
    }
}
