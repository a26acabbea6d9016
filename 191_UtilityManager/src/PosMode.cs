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

        /// <summary>
        /// The TCP and serial-hybrid modes, as AesdkConstant.POS_MODE numbers them.
        /// </summary>
        public const int TCP = AesdkConstant.POS_MODE.STANDARD_TCPIP;

        public const int HYBRID = AesdkConstant.POS_MODE.STANDARD_SERIAL_HYBRID;

        /// <summary>
        /// Modes the older engine names but no configuration in these sources numbers: each has a
        /// number of its own below zero, which no POSMODE setting gives.
        /// </summary>
        public const int CORE = -1;

        public const int QUICKCHIP = -2;

        public const int TELBEDOR_LINK = -3;

        public const int EMVKEYED = -4;

        public const int EMV_US_Contact = -5;

        public const int EMV_US_Contactless = -6;

        public const int PrePaid = -7;

        public const int DIRECTAPI = -8;

        public const int DIRECTAPIV4 = -9;

        public const int DIRECTAPIV6 = -10;

        public const int ECI = -11;

        public const int ECI_V4 = -12;

        public const int ECI_V6 = -13;

        public const int YES_LE = -14;

        public const int Sealed = -15;

        public const int KBOnly = -16;

        public const int REST = -17;

        public const int FormFactor = -18;
    }
}
