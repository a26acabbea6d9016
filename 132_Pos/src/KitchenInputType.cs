namespace Pos
{
    /// <summary>
    /// The kitchen input types.
    /// </summary>
    public enum KitchenInputType : sbyte
    {
        /// <summary>
        /// Keypad.
        /// </summary>
        Keypad = 0,

        /// <summary>
        /// Touchscreen.
        /// </summary>
        Touchscreen = 1,
        Singular = 2,
        Combination = 3,
        Reset = 4,
        ReQueue = 5,
    }
}
