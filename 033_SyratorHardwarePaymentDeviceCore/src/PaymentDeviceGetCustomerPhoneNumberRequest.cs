/*
 * Adds no members to the base request; its constructor forwards the device and the optional
 * name-value pairs, which default to null, unchanged.
 */
using Syrator;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceGetCustomerPhoneNumberRequest : PaymentDeviceBaseRequest
    {
        public PaymentDeviceGetCustomerPhoneNumberRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) :
            base(paymentDevice, additionalData)
        {
        }
    }
}
