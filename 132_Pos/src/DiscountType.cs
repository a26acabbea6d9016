namespace Pos
{
    /// <summary>
    /// The types of discounts.
    /// </summary>
    public enum DiscountType : sbyte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The discount will 100% off the item or order.
        /// </summary>
        Comp = 1, 

        /// <summary>
        /// The discount will set items(s) or order to a new price.
        /// </summary>
        NewPrice = 2, 

        /// <summary>
        /// This is the number of items in this enum used for logic flags. It appears in queries as a keyword. If any items ever changes in this enumeration, the SqlEnumHelper must be updated.
        /// </summary>
        Max = 3,
        Percent = 4,
        Amount = 5,
        PercentReceipt = 6,
        ChitCoupon = 7,
    }
}
