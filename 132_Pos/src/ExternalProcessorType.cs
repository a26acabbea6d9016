namespace Pos
{
    /// <summary>
    /// An enum listing external gift card processors
    /// </summary>
    public enum ExternalProcessorType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// LevelUp
        /// </summary>
        LevelUp = 1,

        /// <summary>
        /// Fenletec
        /// </summary>
        Fenletec = 2,

        /// <summary>
        /// OffSite
        /// </summary>
        OffSite = 5,
        FenletecPayments = 6,
        Internal = 7,
        PayPal = 8,
        NoDevice = 9,
        Edc = 10,
    }
}
