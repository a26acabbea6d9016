namespace Pos
{
    /// <summary>
    /// Orientation of a Control
    /// </summary>
    public enum ControlOrientation : int
    {
        /// <summary>
        /// Horizontal Orientation
        /// </summary>
        Horizontal = 0,

        /// <summary>
        /// Vertical Orientation
        /// </summary>
        Vertical = 1,
    }
}
