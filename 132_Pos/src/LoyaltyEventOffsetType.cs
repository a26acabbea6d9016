namespace Pos
{
    /// <summary>
    /// The units of a loyalty event offset.
    /// </summary>
    public enum LoyaltyEventOffsetType : byte
    {
        /// <summary>
        /// Minutes.
        /// </summary>
        Minutes = 0,

        /// <summary>
        /// Days.
        /// </summary>
        Days = 1,
        PurchaseAmount = 2,
        PurchaseCount = 3,
        TransactionBased = 4,
        MidnightBased = 5,
    }
}
