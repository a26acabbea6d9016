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
    }
}
