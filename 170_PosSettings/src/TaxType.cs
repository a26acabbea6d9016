namespace Pos.Settings
{
    /// <summary>
    /// Determines the method by which the tax setting is calculated within POS.
    /// </summary>
    public enum TaxType : byte
    {
        /// <summary>
        /// Invalid setting - do not use!
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that a static percent should be used for calculating all tax.
        /// </summary>
        Percentage = 1,

        /// <summary>
        /// Indicates that a flat fee should be used for calculating all tax (same fee regardless of number of items on the check).
        /// </summary>
        FlatFee = 2,
        NonTaxable = 3,
        Inclusive = 4,
        Exclusive = 5,
    }
}
