namespace Pos
{
    /// <summary>
    /// The Font Colors
    /// </summary>
    public enum FontColor : byte
    {
        /// <summary>
        /// The text is printed in the normal Black Font Color
        /// </summary>
        Normal = 0,

        /// <summary>
        /// The text is printed in the Red Font Color (if applicable)
        /// </summary>
        Red = 1,

        /// <summary>
        /// The text is printed in reverse print pattern.
        /// </summary>
        Reverse = 2,
        Black = 3,
        Blue = 4,
    }
}
