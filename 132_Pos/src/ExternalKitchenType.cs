namespace Pos
{
    /// <summary>
    /// The available types of External Kitchen systems
    /// </summary>
    public enum ExternalKitchenType
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// ZENMEREX Automations Kitchen
        /// </summary>
        ZENMEREXAutomations = 1,
        Video = 2,
        STC = 3,
        MicrosDriveThru = 4,
    }
}
