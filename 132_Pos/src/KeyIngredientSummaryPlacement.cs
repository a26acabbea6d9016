namespace Pos
{
    /// <summary>
    /// The placements of the key ingredient summary.
    /// </summary>
    public enum KeyIngredientSummaryPlacement : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Top.
        /// </summary>
        Top = 1,

        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom = 2,

        /// <summary>
        /// Both.
        /// </summary>
        Both = 3,
        RetainAllergies = 4,
        NoRetainAllergiesForceRemoval = 5,
        NoRetainAllergiesKeepIngredientCode = 6,
        RetainAllergyIcons = 7,
        CENTER_CHECK_SUMMARY = 8,
        RIGHT_TILE = 9,
        LEFT_TILE = 10,
        CLOCK_COUNTER = 11,
    }
}
