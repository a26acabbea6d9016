/*
 * Declares a request type that only forwards the device and the optional name-value pairs to the
 * base and adds no fields or methods.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceSummarizeBatchRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceSummarizeBatchRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
