namespace UtilityManager
{
    /// <summary>
    /// POS modes the SDK compares AesdkConfig.POS_MODE with.
    /// </summary>
    public static class PosMode
    {
        /// <summary>
        /// The vendor's own POS, which restarts the SDK itself; no configuration in these sources
        /// selects it.
        /// </summary>
        public const int TELBEDOR_POS = 0;
    }
}
