namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Numeric-string codes returned for terminal-side outcomes, paired by name with
    /// BELTETRAResponseMessage.
    /// </summary>
    public static class BELTETRAResponseCode
    {
        public const string CHIP_CARD_NOT_REMOVED = "30203";
        public const string TRANSACTION_CANCELLED = "30001";
        public const string SCREEN_TIMEOUT = "30002";
        /// <summary>
        /// DECLINE and AMOUNT_MISMATCH share this value, so a receiver cannot tell them apart by
        /// code.
        /// </summary>
        public const string DECLINE = "30008";
        public const string OL_EXPIRED_CARD = "30015";
        public const string OFFLINE_AMOUNT_LIMIT_EXCEEDED = "30010";
        public const string OL_INVALID_CARD = "30013";
        /// <summary>
        /// No message constant in BELTETRAResponseMessage matches this code.
        /// </summary>
        public const string OL_DCC_Not_Allowed = "30019";
        public const string AMOUNT_MISMATCH = "30008";
        public const string DECLINED_TXN_TOGGLE_LIMIT_EXCEEDED = "30145";
        public const string DEBIT_NOT_ALLOWED_IN_OFFLINE = "30021";
    }
}
