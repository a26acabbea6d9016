/*
 * Cancel request whose one added value, set only through the constructor and false by default,
 * marks a cancel aimed at a customer-information request.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceCancelRequest : PaymentDeviceBaseRequest
    {
        // Requests device to cancel the current payment operation
        public PaymentDeviceCancelRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null, bool isCancelingGetCustomerInformation = false) : base(paymentDevice, additionalData)
        {
            IsCancelingGetCustomerInformation = isCancelingGetCustomerInformation;
        }

        public bool IsCancelingGetCustomerInformation { get; }
    }
}
