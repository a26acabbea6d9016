namespace Pos
{
    /// <summary>
    /// Background Image Modes
    /// </summary>
    public enum BackgroundImageDisplayMode : short
    {
        /// <summary>
        /// No image
        /// </summary>
        None = 0,

        /// <summary>
        /// The Background Image will expand to fit the dimensions of the panel
        /// </summary>
        SizeToFit = 1,

        /// <summary>
        /// The Background image will tile in both the horizontal and vertical direction repeatedly until filling the panel.
        /// </summary>
        Tile = 2,
        Original = 3,
        Stretch = 4,
        Fit = 5,
        Normal = 6,
        Tiled = 7,
    }
}
