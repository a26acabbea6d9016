/*
 * Request type with no added state; callers must supply an order, and the constructor passes it
 * and the optional extra data unchanged to the base.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
    public class PaymentDeviceGetCustomerPhoneNumberRequestSdk : PaymentDeviceBaseRequestSdk
    {
        public PaymentDeviceGetCustomerPhoneNumberRequestSdk(OrderSdk order, AdditionalData additionalData = null)
           : base(order, additionalData)
        { }
    }
}
