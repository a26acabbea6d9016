namespace Pos
{
    /// <summary>
    /// The types of text justification.
    /// </summary>
    public enum JustificationType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Center.
        /// </summary>
        Center = 1,

        /// <summary>
        /// Left.
        /// </summary>
        Left = 2,

        /// <summary>
        /// Right.
        /// </summary>
        Right = 3,
    }
}
