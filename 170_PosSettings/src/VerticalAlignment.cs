namespace Pos.Settings
{
    /// <summary>
    /// Specifies how content should be vertically aligned.
    /// </summary>
    public enum VerticalAlignment : byte
    {
        /// <summary>
        /// The content is vertically centered.
        /// </summary>
        Center,

        /// <summary>
        /// The content is vertically aligned to the top edge.
        /// </summary>
        Top,

        /// <summary>
        /// The content is vertically aligned to the bottom edge.
        /// </summary>
        Bottom,
        Middle,
    }
}
