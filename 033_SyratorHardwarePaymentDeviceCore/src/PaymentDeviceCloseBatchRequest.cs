/*
 * Declares a request type with no members of its own; the constructor passes the device and
 * optional extra data to the base.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceCloseBatchRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceCloseBatchRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
