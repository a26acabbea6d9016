/*
 * Names a distinct request type that adds no members and hands the device and optional extra data,
 * null by default, to the base request.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceCaptureCardDataRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceCaptureCardDataRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
