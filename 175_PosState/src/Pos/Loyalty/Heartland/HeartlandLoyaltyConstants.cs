namespace Pos.Loyalty.Heartland
{
    /// <summary>
    /// Interface for indicating how Heartland Loyalty will reward a discount
    /// </summary>
    public interface IHeartlandLoyaltyDiscount
    {
        /// <summary>
        /// Id of the discount that is to be awarded if there are enough points
        /// </summary>
        int DiscountId { get; }

        /// <summary>
        /// Points required to get the discount award
        /// </summary>
        decimal PointValue { get; }
    }

    /// <summary>
    /// Indicates what field to look for in the extra data for event param keys.
    /// </summary>
    public enum HeartlandField
    {
        /// <summary>
        /// Notes
        /// </summary>
        Notes,
        /// <summary>
        /// PointAccrualTransactionId
        /// </summary>
        PointAccrualTransactionId,
        /// <summary>
        /// PointRedemptionTransactionId
        /// </summary>
        PointRedemptionTransactionId,
        /// <summary>
        /// PointsBalanceAmount
        /// </summary>
        PointsBalanceAmount,
        /// <summary>
        /// RewardsText
        /// </summary>
        RewardsText
    }
}
