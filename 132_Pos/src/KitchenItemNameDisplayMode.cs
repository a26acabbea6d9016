namespace Pos
{
    /// <summary>
    /// The ways an item name is displayed in the kitchen.
    /// </summary>
    public enum KitchenItemNameDisplayMode : sbyte
    {
        /// <summary>
        /// The alternate kitchen name.
        /// </summary>
        AlternateKitchenName = 0,

        /// <summary>
        /// The full item name.
        /// </summary>
        FullItemName = 1,
        ModifierName = 2,
        ReceiptName = 3,
        ItemAlias = 4,
        KitchenPrepName = 5,
    }
}
