/*
 * Declares gift card calls made through a payment device: activate, sale, reload, refund, cash
 * out, balance check and void. Every call except GiftCardVoid returns a
 * PaymentDeviceGiftCardResult.
 */
using Syrator.Hardware.PaymentDevice;
using Pos.Auditing;
using Pos.State.Ordering;

namespace Payment.Common
{
    public interface IGiftPaymentDeviceService
    {
        PaymentDeviceGiftCardResult GiftCardActivate(long orderId, decimal amount, string giftCardNumber = "");

        PaymentDeviceGiftCardResult GiftCardCashOut(long orderId, string giftCardNumber = "");

        PaymentDeviceGiftCardResult GiftCardCheckBalance(string giftCardNumber = "");

        PaymentDeviceGiftCardResult GiftCardRefund(long orderId, decimal amount, string giftCardNumber = "");

        PaymentDeviceGiftCardResult GiftCardReload(long orderId, decimal amount, string giftCardNumber = "");

        PaymentDeviceGiftCardResult GiftCardSale(long orderId, decimal amount, string giftCardNumber = "", string securityCode = "");

        /// <summary>
        /// Void returns only a bool and, instead of a card number, takes a gift card audit event
        /// type and extra name-value data.
        /// </summary>
        bool GiftCardVoid(long orderId, decimal amount, GiftCardAuditEventType eventType, Syrator.NameValuePairs additionalData);
    }
}
