using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of a cancel request.
    /// </summary>
    public class PaymentDeviceCancelResult : PaymentDeviceBaseResult
    {

        public PaymentDeviceCancelResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceCancelResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData) { }

    }
}
