/*
 * Sale request carrying one amount, fixed at construction, beside the device and extra data from
 * the base request.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceSaleRequest : PaymentDeviceBaseRequest
    {
        private readonly decimal _amount;

        public decimal Amount => _amount;

        public PaymentDeviceSaleRequest(IPaymentDevice paymentDevice, decimal amount, NameValuePairs additionalData = null)
            : base(paymentDevice, additionalData)
        {
            _amount = amount;
        }
    }
}
