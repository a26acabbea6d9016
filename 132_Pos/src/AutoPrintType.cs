namespace Pos
{
    /// <summary>
    /// An enumeration for the auto print settings.
    /// </summary>
    public enum AutoPrintType : sbyte
    {
        /// <summary>
        /// Never.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Immediate.
        /// </summary>
        Immediate = 1,

        /// <summary>
        /// On Send.
        /// </summary>
        OnSend = 2,
    }
}
