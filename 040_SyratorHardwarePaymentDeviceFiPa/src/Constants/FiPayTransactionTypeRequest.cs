/*
 * Transaction type strings keyed by operation, each a plain string constant.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayTransactionTypeRequest
    {
        /// <summary>
        /// Sale holds "BinLookUp", while ManualEntrySale and GiftcardSale both hold "Sale", so
        /// those two cannot be told apart by value.
        /// </summary>
        public const string Sale = "BinLookUp";

        public const string ManualEntrySale = "Sale";

        public const string PreAuth = "PreAuth";

        public const string Refund = "Refund";

        public const string Void = "Void";

        public const string UploadOrderDetails = "";

        public const string BalanceInquiry = "BalanceInquiry";

        public const string GiftcardActivate = "Activate";

        public const string GiftcardReload = "Reload";

        public const string GiftcardSale = "Sale";

        public const string GiftcardCashOut = "Cashout";
    }
}
