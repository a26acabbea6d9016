namespace Pos
{
    /// <summary>
    /// An Enumeration of the types of screens a dialog can be placed on.
    /// </summary>
    public enum DialogPlacementType
    {
        /// <summary>
        /// Type is not set.
        /// </summary>
        None = 0,

        /// <summary>
        /// Dialog will display on the main screen.
        /// </summary>
        MainScreen = 1,

        /// <summary>
        /// Dialog will display on customer display.
        /// </summary>
        CustomerDisplay = 2,
        LeftSide = 3,
        RightSide = 4,
        Both = 5,
        RelOriginalLocation = 6,
        CenterOfScreen = 7,
        CenterOfHost = 8,
    }
}
