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
    }
}
