namespace Pos
{
    /// <summary>
    /// The types of items.
    /// </summary>
    public enum ItemType : byte
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Pizza.
        /// </summary>
        Pizza = 1,

        /// <summary>
        /// Chicken.
        /// </summary>
        Chicken = 2,

        /// <summary>
        /// Gift card.
        /// </summary>
        GiftCard = 3,

        /// <summary>
        /// Composite.
        /// </summary>
        Composite = 4,

        /// <summary>
        /// Loyalty item.
        /// </summary>
        LoyaltyItem = 5,

        /// <summary>
        /// Prepaid.
        /// </summary>
        Prepaid = 6,

        /// <summary>
        /// Comp card.
        /// </summary>
        CompCard = 7,
    }
}
