/*
 * Request type with no members of its own; its constructor passes the order and the optional extra
 * data, which defaults to null, straight to the base request.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
    public class PaymentDeviceCaptureCardDataRequestSdk : PaymentDeviceBaseRequestSdk
    {
        public PaymentDeviceCaptureCardDataRequestSdk(OrderSdk order, AdditionalData additionalData = null)
           : base(order, additionalData) { }
    }
}
