namespace Pos
{
    /// <summary>
    /// Specifies how an image is stretched to fill its area.
    /// </summary>
    public enum ImageStretch
    {
        /// <summary>
        /// The image keeps its original size.
        /// </summary>
        None = 0,

        /// <summary>
        /// The image fills the area without keeping its aspect ratio.
        /// </summary>
        Fill = 1,

        /// <summary>
        /// The image fits the area while keeping its aspect ratio.
        /// </summary>
        Uniform = 2,

        /// <summary>
        /// The image fills the area while keeping its aspect ratio, clipping as needed.
        /// </summary>
        UniformToFill = 3,
        RightAlign = 4,
        LeftAlign = 5,
        FitWindow = 6,
        FillWindow = 7,
    }
}
