/*
 * Declares a request subclass with no state of its own, passing the device and optional name-value
 * data, null by default, to the base.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceManageRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceManageRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
