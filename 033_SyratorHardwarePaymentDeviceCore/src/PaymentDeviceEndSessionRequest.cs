/*
 * Gives a separate request type whose constructor only forwards the device and optional name-value
 * data, null when omitted, to the base.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceEndSessionRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceEndSessionRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
