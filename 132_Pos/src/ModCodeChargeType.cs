namespace Pos
{
    /// <summary>
    /// The charge types of a modifier code.
    /// </summary>
    public enum ModCodeChargeType : sbyte
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Always charge.
        /// </summary>
        Always = 1,

        /// <summary>
        /// Charge for non ingredients.
        /// </summary>
        ChargeForNonIngredients = 2,

        /// <summary>
        /// Never charge.
        /// </summary>
        Never = 3,

        /// <summary>
        /// Use modifier tiers.
        /// </summary>
        UseModifierTiers = 4,
        Fixed = 5,
        MultipliesQuantity = 6,
        Percent = 7,
        Priced = 8,
        Unpriced = 9,
        PerUnit = 10,
        FirstUnitOnly = 11,
        Percentage = 12,
        IncludedInPrice = 13,
        PerXUnits = 14,
        DoubleRemoveDefault = 15,
    }
}
