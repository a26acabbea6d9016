namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// AESDK_CONFIG.CLIENT_MODE values: 3 is the BELTETRA terminal client, the mode the old
    /// BELTETRA application checks run under.
    /// </summary>
    public static class EnumCLIENT_MODE
    {
        public const int BELTETRA = 3;

        /// <summary>
        /// Client modes the older engine names but no configuration in these sources numbers
        /// (below zero, as in PosMode).
        /// </summary>
        public const int P2PE = -1;

        public const int STANDALONE = -2;
    }
}
