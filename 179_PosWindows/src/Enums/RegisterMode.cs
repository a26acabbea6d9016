namespace Pos.Windows.Enums
{
    /// <summary>
    /// Mode the terminal will run as.
    /// Note that Managed has been removed from the enum, so adding any additional entries should use numbering
    /// greater than the value here for Secondary or repeat the value as shown for Secondary to maintain ordering.
    /// Because of the database values, changing the value of the items in this enum is an upgrade breaking issue
    /// </summary>
    public enum RegisterMode
    {
        /// <summary>
        /// Values are stored in the database, so each number must never change or be reused.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Kept at 1 so values already stored by older upgrades keep their meaning.
        /// </summary>
        Secondary = 1,   //Changed to 1 to maintain backwards compatibility found in Upgrade_9.4.0_to_9.4.1() located in inStoreService.upgrade.sql
        /// <summary>
        /// Used when the terminal runs without a normal topology.
        /// </summary>
        Degraded = 2,
        /// <summary>
        /// New entries must use numbers above 3.
        /// </summary>
        Master = 3,
    }
}
