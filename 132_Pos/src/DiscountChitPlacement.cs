namespace Pos
{
    /// <summary>
    /// The locations of the discounts on a order chit.
    /// </summary>
    public enum DiscountChitPlacement : byte
    {
        /// <summary>
        /// The none.
        /// </summary>
        None = 0, 

        /// <summary>
        /// The top.
        /// </summary>
        Top = 1, 

        /// <summary>
        /// The bottom.
        /// </summary>
        Bottom = 2, 

        /// <summary>
        /// The both.
        /// </summary>
        Both = 3,
        Whole = 4,
        Dollars = 5,
        Cents = 6,
        NotApplicable = 7,
        TopCheck = 8,
        BottomCheck = 9,
        TopDiscountSummary = 10,
        BottomDiscountSummary = 11,
    }
}
