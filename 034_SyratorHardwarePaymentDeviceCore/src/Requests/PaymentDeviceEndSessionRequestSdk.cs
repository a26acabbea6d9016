/*
 * Request type that forwards order and extra data to the base constructor; both default to null,
 * so it can be built with no arguments at all.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
    public class PaymentDeviceEndSessionRequestSdk : PaymentDeviceBaseRequestSdk
    {
        public PaymentDeviceEndSessionRequestSdk(OrderSdk order = null, AdditionalData additionalData = null)
           : base(order, additionalData)
        { }
    }
}
