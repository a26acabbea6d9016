namespace Pos
{
    using System;

    /// <summary>
    /// The types of discount filters.
    /// </summary>
    [Flags]
    public enum DiscountFilters
    {
        /// <summary>
        /// There are no discount filters.
        /// </summary>
        None = 0,

        /// <summary>
        /// The item group.
        /// </summary>
        ItemGroup = 0x1,

        /// <summary>
        /// The item.
        /// </summary>
        ItemId = 0x2,

        /// <summary>
        /// The date range.
        /// </summary>
        DateRange = 0x4,

        /// <summary>
        /// The time range.
        /// </summary>
        TimeRange = 0x8,

        /// <summary>
        /// The days.
        /// </summary>
        Days = 0x10,
        MenuItem = 32,
        MixMatchGroups = 64,
        SubTotal = 128,
        Transaction = 256,
        Coupons = 512,
        EmployeeDiscount = 1024,
        EmployeeManagerDiscount = 2048,
        ManualDiscount = 4096,
        CouponDiscount = 8192,
        SpecialEvent = 16384,
    }
}
