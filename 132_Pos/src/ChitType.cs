namespace Pos
{
    /// <summary>
    /// The type of the order chit.
    /// </summary>
    public enum ChitType : byte
    {
        /// <summary>
        /// The SummaryChit.
        /// </summary>
        SummaryChit = 0,

        /// <summary>
        /// The SingleChit.
        /// </summary>
        SingleChit = 1,

        /// <summary>
        /// The Both.
        /// </summary>
        Both = 2,

        /// <summary>
        /// The Bag chit.
        /// </summary>
        Bag = 3,
        Credit = 4,
        Kitchen = 5,
        Standard = 6,
        Standard2100 = 7,
        Order = 8,
        Void = 9,
        Reprint = 10,
        CheckPrinted = 11,
    }
}
