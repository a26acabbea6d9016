/*
 * Result of the store-and-forward initialize step; each constructor sets either a message or
 * additional data, never both.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    using Payment.Common;

    public class StoreAndForwardInitializeResult : PaymentDeviceBaseResult
    {
        /// <summary>
        /// Passes null as the additional data.
        /// </summary>
        public StoreAndForwardInitializeResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message, null)
        {
        }
        public StoreAndForwardInitializeResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData = null) : base(resultCode, null, additionalData)
        {
        }
    }
}
