using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of starting a device session.
    /// </summary>
    public class PaymentDeviceBeginSessionResult : PaymentDeviceBaseResult
    {

        public PaymentDeviceBeginSessionResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceBeginSessionResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData) { }
    }
}
