namespace Pos
{
    /// <summary>
    /// The methods for pricing a menu.
    /// </summary>
    public enum MenuPriceMethod : sbyte
    {
        /// <summary>
        /// Menu price.
        /// </summary>
        MenuPrice = 0,

        /// <summary>
        /// Item price.
        /// </summary>
        ItemPrice = 1,
    }
}
