namespace Pos
{
    /// <summary>
    /// The types of keypads.
    /// </summary>
    public enum KeypadType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Keyboard.
        /// </summary>
        Keyboard = 1,

        /// <summary>
        /// Serial.
        /// </summary>
        Serial = 2,
        Alphanum = 3,
        Numeric = 4,
        Qwerty = 5,
        Keypad = 6,
        KeypadQwerty = 7,
    }
}
