namespace Pos
{
    /// <summary>
    /// The kitchen display modes.
    /// </summary>
    public enum KitchenDisplayMode : sbyte
    {
        /// <summary>
        /// Order.
        /// </summary>
        Order = 0,

        /// <summary>
        /// Item.
        /// </summary>
        Item = 1,
        CustomerName = 2,
        GuestNumber = 3,
        Immediate = 4,
        OnDemand = 5,
    }
}
