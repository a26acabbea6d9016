using System;

namespace Pos
{
    /// <summary>
    /// Specifies the type of sorting done for a group of images.
    /// </summary>
    public enum ImageOrderType : byte
    {
        /// <summary>
        /// Sequential ordering.
        /// </summary>
        Sequential = 0,

        /// <summary>
        /// Random ordering.
        /// </summary>
        Random = 1,
        Alphanum = 2,
        Sort = 3,
        ByPositionNumber = 4,
        ByMenuLevelLowestFirst = 5,
    }
}
