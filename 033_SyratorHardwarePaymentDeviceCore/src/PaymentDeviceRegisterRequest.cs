/*
 * Gives a distinct request type; the constructor hands the device and the optional extra data,
 * null when omitted, to the base class.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceRegisterRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceRegisterRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
