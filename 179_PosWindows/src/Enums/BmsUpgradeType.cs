namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the status of the BMS when the terminal shuts down
    /// </summary>
    public enum BmsUpgradeType
    {
        /// <summary>
        /// Default State for BMS Upgrade
        /// </summary>
        Default,
        /// <summary>
        /// States that one of the BMS updated
        /// </summary>
        BmsUpgradesItself,
        /// <summary>
        /// States that the terminal upgraded one of the BMS
        /// </summary>
        TerminalUpgradesBms,
        /// <summary>
        /// If the current BMS is the latest version
        /// </summary>
        NoUpgrade,
        /// <summary>
        /// If shutting down the terminal during this period send only the Terminal status up the computer but not the upgrade status
        /// if the terminal send this details, the upgrade will be marked as failed and will schedule an upgrade for the next shutdown.
        /// </summary>
        TerminalSendsStatusOnly
    }
}
