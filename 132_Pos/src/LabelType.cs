namespace Pos
{
    /// <summary>
    /// The types of labels.
    /// </summary>
    public enum LabelType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Item.
        /// </summary>
        Item = 1,

        /// <summary>
        /// Summary.
        /// </summary>
        Summary = 2,
    }
}
