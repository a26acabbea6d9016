using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Common result of a payment device request. All values are fixed at construction.
    /// </summary>
    public class PaymentDeviceBaseResult
    {
        /// <summary>
        /// Null when the caller supplies no additional data.
        /// </summary>
        public NameValuePairs AdditionalData { get; }
        public string Message { get; }
        public string PrintData { get; }
        public PaymentDeviceResultCode ResultCode { get; }

        public PaymentDeviceBaseResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null)
        {
            ResultCode = resultCode;
            Message = message;
            AdditionalData = additionalData;
            PrintData = printData;
        }
    }
}
