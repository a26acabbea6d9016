namespace Pos
{
    /// <summary>
    /// Used to determine the type of redemption to take into action once the value is redeemed.
    /// </summary>
    public enum GivexRedemptionType : byte
    {
        /// <summary>
        /// Increases the cashback amount when the gift cards are redeemed
        /// </summary>
        CashbackRedemption = 0,

        /// <summary>
        /// Increases the point redemption amounts when the gift cards are redeemed
        /// </summary>
        PointRedemption = 1,
        RedeemFull = 2,
        RedeemPartial = 3,
        FullAmount = 4,
        PartialRedemption = 5,
    }
}
