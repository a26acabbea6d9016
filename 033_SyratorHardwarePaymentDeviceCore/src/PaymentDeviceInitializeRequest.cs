/*
 * Defines a request type distinguished only by its type; the device and optional extra data go
 * unchanged to the base constructor.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceInitializeRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceInitializeRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
