namespace Pos
{
    /// <summary>
    /// The types of coupons.
    /// </summary>
    public enum CouponType : byte
    {
        /// <summary>
        /// Percentage.
        /// </summary>
        Percentage = 0,

        /// <summary>
        /// Dollar amount.
        /// </summary>
        DollarAmount = 1,
        Instant = 2,
        Manufacturer = 3,
        BarCode = 4,
        KeyedCode = 5,
    }
}
