/*
 * Declares a request type that differs from the base only by its type; the device and optional
 * extra data go straight to the base.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceGetCustomerEmailAddressRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceGetCustomerEmailAddressRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
