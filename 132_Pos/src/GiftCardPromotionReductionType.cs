namespace Pos
{
    /// <summary>
    /// An enum that determines how a GiftCardPromotion will give discounts
    /// </summary>
    public enum GiftCardPromotionReductionType : byte
    {
        /// <summary>
        /// Percentage reduction of the amount loaded to gift cards
        /// </summary>
        Percentage = 0,

        /// <summary>
        /// The amount reduction on the amount loaded to gift cards
        /// </summary>
        Amount = 1,

        /// <summary>
        /// A static amount the value load to gift cards will be
        /// </summary>
        NewPrice = 2,
        FixedAmount = 3,
        Percent = 4,
        ReductionType = 5,
        None = 6,
        Orders = 7,
        TotalDue = 8,
    }
}
