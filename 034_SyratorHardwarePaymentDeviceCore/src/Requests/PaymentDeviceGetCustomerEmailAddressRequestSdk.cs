/*
 * Request type adding no members; its constructor requires an order argument and hands it, with
 * the extra data that defaults to null, to the base request.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
    public class PaymentDeviceGetCustomerEmailAddressRequestSdk : PaymentDeviceBaseRequestSdk
    {
        public PaymentDeviceGetCustomerEmailAddressRequestSdk(OrderSdk order, AdditionalData additionalData = null)
           : base(order, additionalData)
        { }
    }
}
