using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of a void; print data is for the receipt.
    /// </summary>
    public class PaymentDeviceVoidResult : PaymentDeviceBaseResult
    {
        public PaymentDeviceVoidResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, message, additionalData, printData) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceVoidResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, null, additionalData, printData) { }
    }
}
