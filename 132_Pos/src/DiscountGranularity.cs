namespace Pos
{
    /// <summary>
    /// The discount percentage types.
    /// </summary>
    public enum DiscountGranularity : sbyte
    {
        /// <summary>
        /// The order.
        /// </summary>
        Order = 0, 

        /// <summary>
        /// The items.
        /// </summary>
        Items = 1,
        Transaction = 2,
        SubTotal = 3,
        Detail = 4,
        Subtotal = 5,
        Item = 6,
    }
}
