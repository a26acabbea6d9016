namespace Pos
{
    /// <summary>
    /// The types of locations.
    /// </summary>
    public enum LocationType : sbyte
    {
        /// <summary>
        /// Quick service.
        /// </summary>
        QuickService = 0,

        /// <summary>
        /// Table service.
        /// </summary>
        TableService = 1,

        /// <summary>
        /// No location type (such jobs never flag duplicate order names).
        /// </summary>
        None = -1,
        Countable = 2,
        LettersOnly = 3,
        RetailLocation = 4,
        RetailUnit = 5,
        Normal = 6,
        Lane = 7,
        FOHServer = 8,
    }
}
