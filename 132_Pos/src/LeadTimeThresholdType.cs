namespace Pos
{
    /// <summary>
    /// The types of lead time thresholds.
    /// </summary>
    public enum LeadTimeThresholdType
    {
        /// <summary>
        /// Item count.
        /// </summary>
        ItemCount = 0,

        /// <summary>
        /// Order amount.
        /// </summary>
        OrderAmount = 1,

        /// <summary>
        /// Contains item.
        /// </summary>
        ContainsItem = 2,

        /// <summary>
        /// Contains item in group.
        /// </summary>
        ContainsItemInGroup = 3,
        Days = 4,
        Hours = 5,
        Minutes = 6,
        Weeks = 7,
        PerMinute = 8,
        PerHour = 9,
        PerOrder = 10,
        PerItem = 11,
    }
}
