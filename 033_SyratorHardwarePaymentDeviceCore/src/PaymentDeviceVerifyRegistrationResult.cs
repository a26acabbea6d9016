using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of checking the device registration; the failure constructor also accepts data.
    /// </summary>
    public class PaymentDeviceVerifyRegistrationResult : PaymentDeviceBaseResult
    {

        public PaymentDeviceVerifyRegistrationResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null) : base(resultCode, message, additionalData) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceVerifyRegistrationResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData) { }
    }
}
