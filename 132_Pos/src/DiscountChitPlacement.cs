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
        Both = 3
    }
}
