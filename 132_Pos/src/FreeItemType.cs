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
        LowestPrice = 1,
        CheapestItem = 2,
        FullItemRetain = 3,
        FullItemDiscard = 4,
        Next = 5,
        Lowest = 6,
    }
}
