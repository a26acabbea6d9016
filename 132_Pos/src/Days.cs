namespace Pos
{
    using System;

    /// <summary>
    /// The enumeration of days. This enum is flags only.
    /// </summary>
    [Flags]
    public enum Days : byte
    {
        /// <summary>
        /// None passes.
        /// </summary>
        None = 0x0, 

        /// <summary>
        /// The sunday.
        /// </summary>
        Sunday = 0x1,

        /// <summary>
        /// The monday.
        /// </summary>
        Monday = 0x2,

        /// <summary>
        /// The tuesday.
        /// </summary>
        Tuesday = 0x4, 

        /// <summary>
        /// The wednesday.
        /// </summary>
        Wednesday = 0x8, 

        /// <summary>
        /// The thursday.
        /// </summary>
        Thursday = 0x10, 

        /// <summary>
        /// The friday.
        /// </summary>
        Friday = 0x20, 

        /// <summary>
        /// The saturday.
        /// </summary>
        Saturday = 0x40,
        AllDays = 128,
    }
}
