using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of a refund; Amount is set only by the success constructor.
    /// </summary>
    public class PaymentDeviceRefundResult : PaymentDeviceBaseResult
    {
        private readonly decimal _amount;

        public decimal Amount => _amount;

        /// <summary>
        /// On this path Amount stays 0, so callers must not read it as the refunded value.
        /// </summary>
        public PaymentDeviceRefundResult(PaymentDeviceResultCode resultCode, string message, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, message, additionalData, printData) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="amount"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceRefundResult(PaymentDeviceResultCode resultCode, decimal amount, NameValuePairs additionalData = null, string printData = null)
            : base(resultCode, null, additionalData, printData)
        {
            _amount = amount;
        }
    }
}
