namespace Pos
{
    /// <summary>
    /// The Font Styles
    /// </summary>
    public enum FontTypeface : byte
    {
        /// <summary>
        /// The text is printed in a normal Font Style
        /// </summary>
        Normal = 0,

        /// <summary>
        /// The text is printed in a bold Font Style
        /// </summary>
        Bold = 1,
        ChiTypeface = 2,
        CnnCaptionTypeface = 3,
    }
}
