namespace Pos
{
    /// <summary>
    /// An enumeration of locations of the customer name on a chit.
    /// </summary>
    public enum ChitOrderNameLocation : sbyte
    {
        /// <summary>
        /// Top.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Both.
        /// </summary>
        Both = 2,
        MiddleAll = 3,
        MiddleSeatOne = 4,
        TopOfChit = 5,
        AboveItems = 6,
        Hidden = 7,
    }
}
