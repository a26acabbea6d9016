namespace Pos
{
    /// <summary>
    /// The Chit Font Sizes
    /// </summary>
    public enum ChitTextSize : byte
    {
        /// <summary>
        /// Font is printed as provided by the Font Configuration
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Font is printed 2X the heigh provided by the Font Configuration
        /// </summary>
        DoubleHeight = 1,

        /// <summary>
        /// Font is printed 2X the width provided by the Font Configuration
        /// </summary>
        DoubleWidth = 2,

        /// <summary>
        /// Font is printed 2X the height and width provided by the Font Configuration
        /// </summary>
        DoubleWidthAndHeight = 3,

        /// <summary>
        /// Bold Double width and height is used for the summary/long chit.
        /// </summary>
        BoldDoubleWidthAndHeight = 4,
        Invalid = 5,
        Medium = 6,
        Large = 7,
        Double = 8,
        Size1 = 9,
        Size2 = 10,
        None = 11,
    }
}
