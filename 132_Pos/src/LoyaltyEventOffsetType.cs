namespace Pos
{
    /// <summary>
    /// The units of a loyalty event offset.
    /// </summary>
    public enum LoyaltyEventOffsetType : byte
    {
        /// <summary>
        /// Minutes.
        /// </summary>
        Minutes = 0,

        /// <summary>
        /// Days.
        /// </summary>
        Days = 1,
    }
}
