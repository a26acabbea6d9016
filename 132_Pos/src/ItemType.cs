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
        Cash = 8,
        Cashier = 9,
        Check = 10,
        Credit = 11,
        Fuel = 12,
        Operator = 13,
        Store = 14,
        Till = 15,
        ComboMeal = 16,
        Discount = 17,
        Gift = 18,
        Merchandise = 19,
        ModifierSpecial = 20,
        Recipe = 21,
        StandardItem = 22,
        CompositeItem = 23,
    }
}
