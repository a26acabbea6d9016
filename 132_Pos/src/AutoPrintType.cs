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
        Suppress = 3,
        Print = 4,
        NotApplicable = 5,
        Printer = 6,
        None = 7,
        Queue = 8,
    }
}
