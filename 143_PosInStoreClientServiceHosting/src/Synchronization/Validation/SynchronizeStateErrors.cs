namespace Pos.InStoreClientService.Hosting.Synchronization.Validation
{
    /// <summary>
    /// Represents the reason for the synchronize state validation error.
    /// </summary>
    public enum SynchronizeStateErrors
    {
        /// <summary>
        /// Employee clocked out
        /// </summary>
        EmployeeClockedOut,

        /// <summary>
        /// Drawer checked out
        /// </summary>
        DrawerCheckOut
    }
}
