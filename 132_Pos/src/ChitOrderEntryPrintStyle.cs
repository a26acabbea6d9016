namespace Pos
{
    /// <summary>
    /// A list of print styles for items in chits.
    /// </summary>
    public enum ChitOrderEntryPrintStyle : byte
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Red.
        /// </summary>
        Red = 1,

        /// <summary>
        /// Reverse.
        /// </summary>
        Reverse = 2,
        Bold = 3,
        Underline = 4,
        SingleLine = 5,
        MultiLine = 6,
        MultiLineTextOnly = 7,
    }
}
