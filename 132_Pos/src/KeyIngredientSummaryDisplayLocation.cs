namespace Pos
{
    /// <summary>
    /// The locations where the key ingredient summary is displayed.
    /// </summary>
    public enum KeyIngredientSummaryDisplayLocation : byte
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
        /// Left.
        /// </summary>
        Left = 3,

        /// <summary>
        /// Right.
        /// </summary>
        Right = 4,
        Modifiers = 5,
        Exclusions = 6,
        Instructions = 7,
        Brands = 8,
    }
}
