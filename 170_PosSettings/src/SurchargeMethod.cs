namespace Pos.Settings
{
    /// <summary>
    /// Specifies how <see cref="SurchargeSetting"/> is applied to a <see cref="Check"/>.
    /// </summary>
    public enum SurchargeMethod : byte
    {
        /// <summary>
        /// A fixed value is added to the <see cref="Check"/>.  The value takes on the surcharge's <see cref="SurchargeSetting.TaxType"/>.
        /// </summary>
        Fixed = 0,

        /// <summary>
        /// A fixed value is added to the <see cref="Check"/> for each item on the <see cref="Check"/>.  The value takes on the surcharge's <see cref="SurchargeSetting.TaxType"/>.
        /// </summary>
        FixedPerItem = 2,

        /// <summary>
        /// A percentage is applied to the <see cref="Check"/>.
        /// </summary>
        Percentage = 1,

        /// <summary>
        /// A percentage is applied to each item on the <see cref="Check"/>.
        /// </summary>
        PercentagePerItem = 3,
        Auto = 4,
        Fee = 5,
        FeeWindow = 6,
        WholePerc = 7,
        ForAddOnsField = 8,
        ForAllItemsInCheck = 9,
        ItemizeEqualAmong = 10,
        ItemizeRaisePriceOnly = 11,
    }
}
