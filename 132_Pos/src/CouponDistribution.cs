namespace Pos
{
    /// <summary>
    /// The types of coupon distribution.
    /// </summary>
    public enum CouponDistribution : byte
    {
        /// <summary>
        /// Across items.
        /// </summary>
        AcrossItems = 0,

        /// <summary>
        /// Each item.
        /// </summary>
        EachItem = 1,
        SplitEvenly = 2,
        DistributeAll = 3,
        Proportional = 4,
        ToLastItem = 5,
    }
}
