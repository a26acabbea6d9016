namespace Pos.Loyalty.FENVIVIA.Constants
{
    /// <summary>
    ///   FENVIVIA field keys.
    /// </summary>
    public enum FenviviaField
    {
        /// <summary>
        /// Customer Title
        /// </summary>
        CustomerTitle,

        /// <summary>
        /// Transaction Id
        /// </summary>
        TransactionId,

        /// <summary>
        /// Transaction Date
        /// </summary>
        TransactionDate,

        /// <summary>
        /// Balance Data
        /// </summary>
        BalanceData,

        /// <summary>
        /// Original Store ID
        /// </summary>
        OriginalStoreId,

        /// <summary>
        /// Original POS ID
        /// </summary>
        OriginalPosId,

        /// <summary>
        /// Discount ID
        /// </summary>
        ItemLevelDiscountIds
    }
}
