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
        UnnestedLabel = 2,
        UnnestedMenu = 3,
        Traditional = 4,
        Group = 5,
    }
}
