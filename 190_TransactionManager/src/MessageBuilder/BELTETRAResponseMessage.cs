/*
 * Holds display strings for terminal-side outcomes as constants; nothing here maps a code to its
 * text.
 */
namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Display text for the codes in BELTETRAResponseCode; the decline text is named DECLINED rather
    /// than DECLINE.
    /// </summary>
    public static class BELTETRAResponseMessage
    {
        public const string CHIP_CARD_NOT_REMOVED = "Chip Card Not Removed";
        public const string TRANSACTION_CANCELLED = "Transaction Cancelled - Scrn SCrd";
        public const string SCREEN_TIMEOUT = "Screen Time Out";
        /// <summary>
        /// BELTETRAResponseCode gives DECLINE and AMOUNT_MISMATCH the same value, 30008, so a
        /// received code alone cannot choose between this text and Amount Mismatch.
        /// </summary>
        public const string DECLINED = "DECLINED";
        public const string OL_EXPIRED_CARD = "OL EXPIRED CARD";
        public const string OFFLINE_AMOUNT_LIMIT_EXCEEDED = "Offline Amount Limit Exceeded";
        public const string OL_INVALID_CARD = "OL INVALID CARD";
        public const string AMOUNT_MISMATCH = "Amount Mismatch";
        public const string DECLINED_TXN_TOGGLE_LIMIT_EXCEEDED = "Declined- Transaction Toggle Limit Exceeded";
        public const string DEBIT_NOT_ALLOWED_IN_OFFLINE = "Debit Not Allowed In Offline"; 
    }
}
