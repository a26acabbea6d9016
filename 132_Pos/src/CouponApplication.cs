namespace Pos
{
    /// <summary>
    /// The types of coupon application.
    /// </summary>
    public enum CouponApplication : byte
    {
        /// <summary>
        /// User selects.
        /// </summary>
        UserSelects = 0,

        /// <summary>
        /// System selects.
        /// </summary>
        SystemSelects = 1,
        AutoApply = 2,
        OperatorApprove = 3,
        PerItem = 4,
        PerCheck = 5,
    }
}
