namespace Pos.Settings
{
    /// <summary>
    /// Determines the shape of the <see cref="TableSetting"/>.
    /// </summary>
    public enum TableShape : byte
    {
        /// <summary>
        /// The <see cref="TableSetting"/> is displayed as a circle.
        /// </summary>
        Circle = 0,

        /// <summary>
        /// The <see cref="TableSetting"/> is displayed as a rectangle.
        /// </summary>
        Rectangle = 1,

        /// <summary>
        /// The <see cref="TableSetting"/> is displayed as a square.
        /// </summary>
        Square = 2,
        Round = 3,
        Oval = 4,
        Octagon = 5,
    }
}
