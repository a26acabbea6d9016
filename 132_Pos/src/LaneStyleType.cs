namespace Pos
{
    /// <summary>
    /// Lane Style Types
    /// </summary>
    public enum LaneStyleType : short
    {
        /// <summary>
        /// Flat
        /// </summary>
        Flat = 0,

        /// <summary>
        /// Gradient
        /// </summary>
        Gradient = 1,

        /// <summary>
        /// Shaded
        /// </summary>
        Shaded = 2,
        Click1 = 3,
        Click2 = 4,
        ClickDrag = 5,
        MultipleLanes = 6,
        SingleLane = 7,
        MainDriveSplitBuild = 8,
    }
}
