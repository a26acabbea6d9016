namespace Syrator.Hardware.PaymentDevice.Core
{
    using Payment.Common;

    /// <summary>
    /// Result of closing the current batch on the device.
    /// </summary>
    public class PaymentDeviceCloseBatchResult : PaymentDeviceBaseResult
    {
        public PaymentDeviceCloseBatchResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceCloseBatchResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData) { }
    }
}
