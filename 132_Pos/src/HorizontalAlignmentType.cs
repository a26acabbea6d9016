namespace Pos
{
    /// <summary>
    /// Type of Horizontal Alignment
    /// </summary>
    public enum HorizontalAlignmentType
    {
        /// <summary>
        /// Justify Left
        /// </summary>
        Left = 0,

        /// <summary>
        /// Justify Center
        /// </summary>
        Center = 1,

        /// <summary>
        /// Justify Right
        /// </summary>
        Right = 2,
        Centered = 3,
        RightAlign = 4,
        LeftAlign = 5,
    }
}
