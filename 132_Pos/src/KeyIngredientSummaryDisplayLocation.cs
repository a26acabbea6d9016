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
        DoNotShow = 5,
        ShowDetachedFromMenuItemLine = 6,
        ShowInMenuItemLine = 7,
        EndTransaction = 8,
        EODCounter = 9,
        ExitLogin = 10,
        PickupCounter = 11,
        Drive = 12,
        Modifiers = 13,
        Exclusions = 14,
        Instructions = 15,
        Brands = 16,
    }
}
