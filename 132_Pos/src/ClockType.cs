namespace Pos
{
    /// <summary>
    /// The types of clock's available.
    /// </summary>
    public enum ClockType : byte
    {
        /// <summary>
        /// The digital clock.
        /// </summary>
        Digital = 0,

        /// <summary>
        /// The analog clock.
        /// </summary>
        Analog = 1,
        AmPm = 2,
        TwentyFourHour = 3,
    }
}
