/*
 * Gift card operations keyed by order and account number. Balance and cash-out take no amount;
 * issue, refund, reload and sale take an amount. The three voids instead take a transaction amount
 * plus a reference number. Unlike the other two gift card interfaces, each operation has its own
 * typed parameters rather than a shared bag or request class.
 */
using Pos.State;

namespace Syrator.Hardware.PaymentDevice
{
    public interface IUnifiedGiftCardPaymentDevice
    {
        PaymentDeviceGiftCardResult GiftCardCashOut(Order order, string accountNumber);
        PaymentDeviceGiftCardResult GiftCardCheckBalance(Order order, string accountNumber);
        PaymentDeviceGiftCardResult GiftCardIssue(Order order, string accountNumber, decimal amount);
        PaymentDeviceGiftCardResult GiftCardRefund(Order order, string accountNumber, decimal amount);
        PaymentDeviceGiftCardResult GiftCardReload(Order order, string accountNumber, decimal amount);
        PaymentDeviceGiftCardResult GiftCardSale(Order order, string accountNumber, decimal amount);
        PaymentDeviceGiftCardResult GiftCardVoidSale(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber);
        PaymentDeviceGiftCardResult GiftCardVoidIssue(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber);
        PaymentDeviceGiftCardResult GiftCardVoidReload(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber);
    }
}
