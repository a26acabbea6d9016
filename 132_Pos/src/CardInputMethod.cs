using System;

namespace Pos
{
    /// <summary>
    /// Card Input Methods
    /// </summary>
    [Flags]
    public enum CardInputMethod : byte
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Swipe
        /// </summary>
        Swipe = 1,

        /// <summary>
        /// Tap
        /// </summary>
        Tap = 2,

        /// <summary>
        /// Insert
        /// </summary>
        Insert = 4,
        ChipContactless = 8,
        Chip = 16,
        Swiped = 32,
        Keyed = 64,
    }
}
