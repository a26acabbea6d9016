namespace Pos
{
    /// <summary>
    /// The display modes of a menu.
    /// </summary>
    public enum MenuDisplayMode : byte
    {
        /// <summary>
        /// Sorted.
        /// </summary>
        Sorted = 0,

        /// <summary>
        /// Literal.
        /// </summary>
        Literal = 1,
    }
}
