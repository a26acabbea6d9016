/*
 * Holds the two-character gift card transaction codes; the request classes append
 * GiftCardPaymentTypeFlag "4" to them to form their three-character types.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkTransactionType
    {
        public const string CASH_OUT = ("K3");
        public const string CHECK_BALANCE = ("D3");
        public const string ISSUE = ("23");
        public const string REFUND = ("Y3");
        public const string RELOAD = ("Y3");
        public const string SALE = ("33");
        public const string VOID = ("B3");
    }
}
