namespace Pos
{
    /// <summary>
    /// The background type for a PolyPanel
    /// </summary>
    public enum BackgroundType
    {
        /// <summary>
        /// The Polypanel has a background image
        /// </summary>
        ImageFile = 0,

        /// <summary>
        /// The Polypanel has a background that is a solid color
        /// </summary>
        BorderFill = 1,

        /// <summary>
        /// The Polypanel does not have a solid background
        /// </summary>
        None = 2,
        Color = 3,
        Image = 4,
        Gradient = 5,
        Colors = 6,
    }
}
