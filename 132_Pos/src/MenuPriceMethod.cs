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
        FixedPrice = 2,
        QuickComboPrice = 3,
        MenuSpecial = 4,
        MasterFile = 5,
        MenuLevel = 6,
        ItemLevel = 7,
        Package = 8,
    }
}
