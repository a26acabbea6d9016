/*
 * Gift card request that stands apart from the base request type: it repeats the rule that null
 * extra data becomes an empty set, and keeps the device only as IGiftCardPaymentDevice.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceGiftCardRequest
    {
        public PaymentDeviceGiftCardRequest(IPaymentDevice paymentDevice, string invoice, decimal amount, string giftCardNumber = "", NameValuePairs additionalData = null)
        {
            if (additionalData == null)
            {
                AdditionalData = new NameValuePairs();
            }
            else
            {
                AdditionalData = additionalData;
            }

            Amount = amount;
            GiftCardNumber = giftCardNumber;
            // The as-cast leaves GiftPaymentDevice null, rather than throwing, when the device is
            // not a gift card device.
            GiftPaymentDevice = paymentDevice as IGiftCardPaymentDevice;
            Invoice = invoice;
        }

        public NameValuePairs AdditionalData { get; }
        public decimal Amount { get; }
        public string GiftCardNumber { get; }
        public IGiftCardPaymentDevice GiftPaymentDevice { get; } // useful if the object wants to do something with the PaymentDevice (e.g. log)
        public string Invoice { get; }
    }
}
