namespace Pos
{
    /// <summary>
    /// The types of free item.
    /// </summary>
    public enum FreeItemType : byte
    {
        /// <summary>
        /// Return greatest priced item.
        /// </summary>
        GreatestPrice = 0,

        /// <summary>
        /// Return lowest priced item.
        /// </summary>
        LowestPrice = 1
    }
}
