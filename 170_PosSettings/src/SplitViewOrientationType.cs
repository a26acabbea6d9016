namespace Pos.Settings
{
    /// <summary>
    /// Specifies how Tables view (top half) and Guests view (bottom half) of the Check Presenter should be split.
    /// </summary>
    public enum SplitViewOrientationType : sbyte
    {
        /// <summary>
        /// Do not split - show Tables and Guests side by side in half the screen (default).
        /// </summary>
        None = 0,

        /// <summary>
        /// Split horizontally using the whole screen (Tables on top and Guests on the bottom).
        /// </summary>
        Horizontal = 1,

        /// <summary>
        /// Split vertically using the whole screen (Tables on left and Guests on the right).
        /// </summary>
        Vertical = 2,
        HorizontalSplit = 3,
        VerticalSplit = 4,
        Customized = 5,
    }
}
