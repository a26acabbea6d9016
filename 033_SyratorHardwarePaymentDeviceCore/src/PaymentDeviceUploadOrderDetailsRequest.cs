/*
 * Carries order details to a payment device; it passes null extra data, so the base request gives
 * it an empty set.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceUploadOrderDetailsRequest : PaymentDeviceBaseRequest
    {
        public IPaymentDeviceOrderDetails OrderedDetails { get; private set; }

        public PaymentDeviceUploadOrderDetailsRequest(IPaymentDevice paymentDevice, IPaymentDeviceOrderDetails orderedDetails)
            : base(paymentDevice, null)
        {
            OrderedDetails = orderedDetails;
        }
    }
}
