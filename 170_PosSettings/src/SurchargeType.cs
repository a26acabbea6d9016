namespace Pos.Settings
{
    /// <summary>
    /// Specifies how the surcharge is recorded to the database
    /// </summary>
    public enum SurchargeType : byte
    {
        /// <summary>
        /// Surcharges with this type are saved as a <see cref="SaleType"/>.ServiceAmount in the database
        /// </summary>
        ServiceCharge = 0,

        /// <summary>
        /// Surcharges with this type are saved as a <see cref="SaleType"/>.AutoTip in the database
        /// </summary>
        Gratuity = 1,

        /// <summary>
        /// Surcharges with this type are saved as a <see cref="SaleType"/>.NonCashAdjustment in the database
        /// </summary>
        NonCashAdjustment = 2,
        Percentage = 3,
        Amount = 4,
        Both = 5,
        FreeForm = 6,
        Percent = 7,
    }
}
