/*
 * Transaction type codes. Several names share a code: Sale and GiftCardSale are both "02", and
 * Refund, GiftCardIssuance and GiftCardReload are all "09". A code alone therefore does not
 * identify the message class. The message classes assign the same literals directly rather than
 * using these constants.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public static class TransactionType
    {
        public const string AuthOnly = "01";
        public const string Sale = "02";
        public const string GiftCardSale = "02";
        public const string Refund = "09";
        public const string GiftCardIssuance = "09";
        public const string GiftCardReload = "09";
        public const string Void = "11";
        public const string GiftCardVoidSale = "11";
        public const string VoidRefund = "17";
        public const string GiftCardVoidIssuance = "17";
        public const string GiftCardVoidReload = "17";
        public const string Inquiry = "22";
        public const string GiftCardBalanceEnquiry = "24";
        public const string NonFinancial = "36";
        public const string Cancel = "80";
    }
}
