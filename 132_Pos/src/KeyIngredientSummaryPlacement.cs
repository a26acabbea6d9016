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
    }
}
