using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of registering the device.
    /// </summary>
    public class PaymentDeviceRegisterResult : PaymentDeviceBaseResult
    {

        public PaymentDeviceRegisterResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceRegisterResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData) { }
    }
}
