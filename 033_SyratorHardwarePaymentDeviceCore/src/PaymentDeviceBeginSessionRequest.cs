/*
 * Carries the invoice number and whether swipe ahead is on when a payment device session opens,
 * beside the base request's device and extra data.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceBeginSessionRequest : PaymentDeviceBaseRequest
    {
        public string InvoiceNumber { get; }
        public bool IsSwipeAheadEnabled { get; }

        public PaymentDeviceBeginSessionRequest(IPaymentDevice paymentDevice,
            string invoiceNumber,
            bool isSwipeAheadEnabled,
            NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
            InvoiceNumber = invoiceNumber;
            IsSwipeAheadEnabled = isSwipeAheadEnabled;
        }
    }
}
