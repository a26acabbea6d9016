namespace Pos
{
    /// <summary>
    /// The types of loyalty balances.
    /// </summary>
    public enum LoyaltyBalanceType : byte
    {
        /// <summary>
        /// Total value.
        /// </summary>
        TotalValue = 0,

        /// <summary>
        /// Net value.
        /// </summary>
        NetValue = 1,
        Money = 2,
        None = 3,
        LPP = 4,
        CARD = 5,
    }
}
