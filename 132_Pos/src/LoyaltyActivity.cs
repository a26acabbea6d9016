namespace Pos
{
    /// <summary>
    /// The types of loyalty activity.
    /// </summary>
    public enum LoyaltyActivity : byte
    {
        /// <summary>
        /// New card.
        /// </summary>
        NewCard = 0,

        /// <summary>
        /// Grant value.
        /// </summary>
        GrantValue = 1,

        /// <summary>
        /// Redeem value.
        /// </summary>
        RedeemValue = 2,

        /// <summary>
        /// Manual adjustment.
        /// </summary>
        ManualAdjustment = 3,
    }
}
