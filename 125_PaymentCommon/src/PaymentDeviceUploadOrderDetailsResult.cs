using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Result of showing the order details on the device.
    /// </summary>
    public class PaymentDeviceUploadOrderDetailsResult : PaymentDeviceBaseResult
    {
        public PaymentDeviceUploadOrderDetailsResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null)
            : base(resultCode, message, additionalData) { }
    }
}
