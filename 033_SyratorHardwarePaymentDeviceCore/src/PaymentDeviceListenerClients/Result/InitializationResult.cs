/*
 * Initialization result carrying either a message or optional name-value data, never both.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class InitializationResult : BaseResult
    {
        public InitializationResult(PaymentDeviceListenerResultCode resultCode, string message)
            : base(resultCode, message)
        {
        }

        /// <summary>
        /// A call with just a code lands here. A literal null as the second argument fits both
        /// constructors and does not compile.
        /// </summary>
        public InitializationResult(PaymentDeviceListenerResultCode resultCode, NameValuePairs additionalData = null)
            : base(resultCode, null, additionalData)
        {
        }
    }
}
