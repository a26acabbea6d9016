/*
 * Adds no members of its own; it passes the device and optional extra data straight to the base
 * request.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    using Core;

    public class StoreAndForwardInitializeRequest : PaymentDeviceBaseRequest
    {
        public StoreAndForwardInitializeRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
        }
    }
}
