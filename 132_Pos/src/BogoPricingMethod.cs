namespace Pos
{
    /// <summary>
    /// Determines how a BOGO(Buy One Get One) promotion will handle pricing
    /// </summary>
    public enum BogoPricingMethod : byte
    {
        /// <summary>
        /// The second item will always be free
        /// </summary>
        Free = 0,

        /// <summary>
        /// The first item will be paid for full price, the second item will be paid the amount specified
        /// </summary>
        DiscountedPrice = 1,

        /// <summary>
        /// The first item will be paid for full price, the second item will be paid the amount specified off of the item price
        /// </summary>
        PercentDiscount = 2,

        /// <summary>
        /// The first item will paid for full price, the second item will be paid the amount specified off of the item price
        /// </summary>
        DollarDiscount = 128,
        OnePerPayReceive = 129,
        Decimalized = 130,
        Fixed = 131,
        AutoApply = 132,
        Lowest = 133,
        MatchSame = 134,
        None = 135,
        ThreeForTwo = 136,
    }
}
