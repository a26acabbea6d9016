namespace Pos.Kitchen.Interfaces.Enums;

public enum PrioritizeSubsequentItemType
{
    /// <summary>
    /// Allows orders to be processed in order based on time. Subsequent items are put at the end of the queue sequence.
    /// </summary>
    EndOfQueue        = 0,
    /// <summary>
    /// Items that are subsequent and subsequent only are placed adjacent to previous item the previous item is part of.
    /// </summary>
    Adjacent          = 1,
    /// <summary>
    /// Merged carries no summary, unlike EndOfQueue and Adjacent; the numbers are set by hand, so
    /// keep them stable.
    /// </summary>
    Merged            = 2,
    Off = 3,
    On = 4,
    OneItemOnly = 5,
}
