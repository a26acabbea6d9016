namespace Pos
{
    /// <summary>
    /// The methods for pricing an item.
    /// </summary>
    public enum ItemPriceMethod : sbyte
    {
        /// <summary>
        /// The item price.
        /// </summary>
        ItemPrice = 0,

        /// <summary>
        /// The button price.
        /// </summary>
        ButtonPrice = 1,
        Specific = 2,
    }
}
