namespace Pos
{
    /// <summary>
    /// The ways an expired kitchen order is shown.
    /// </summary>
    public enum KitchenOrderExpirationMode : byte
    {
        /// <summary>
        /// Animate.
        /// </summary>
        Animate = 0,

        /// <summary>
        /// Switch.
        /// </summary>
        Switch = 1,
        TimeBased = 2,
        Unlimited = 3,
        AfterDate = 4,
        AfterDateTime = 5,
    }
}
