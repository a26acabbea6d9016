namespace Pos
{
    /// <summary>
    /// The orientations of a label.
    /// </summary>
    public enum LabelOrientation : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Horizontal.
        /// </summary>
        Horizontal = 1,

        /// <summary>
        /// Vertical.
        /// </summary>
        Vertical = 2,
        Landscape = 3,
        Portrait = 4,
        Square = 5,
        VerticalRot90 = 6,
    }
}
