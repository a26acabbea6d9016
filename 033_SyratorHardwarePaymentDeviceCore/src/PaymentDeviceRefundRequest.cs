/*
 * Refund request holding one amount, fixed at construction, beside the base request's device and
 * extra data.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceRefundRequest : PaymentDeviceBaseRequest
    {
        private readonly decimal _amount;
        public decimal Amount => _amount;

        public PaymentDeviceRefundRequest(
            IPaymentDevice paymentDevice,
            decimal amount,
            NameValuePairs additionalData = null) : base(paymentDevice, additionalData)
        {
            _amount = amount;
        }
    }
}
