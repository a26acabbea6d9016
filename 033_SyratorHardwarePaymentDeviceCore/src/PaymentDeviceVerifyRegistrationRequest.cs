/*
 * Defines a request subclass known only by its type; the constructor passes the device and
 * optional extra data, null by default, to the base.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceVerifyRegistrationRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceVerifyRegistrationRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
