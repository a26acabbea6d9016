namespace Pos.Synchronization
{
    /// <summary>
    /// Represents the possible types of sync items.
    /// </summary>
    public enum SynchronizationItemType : byte
    {
        /// <summary>
        /// Indicates than an item is being synced for an add action.
        /// </summary>
        Add,

        /// <summary>
        /// Indicates than an item is being synced for a delete action.
        /// </summary>
        Delete,

        /// <summary>
        /// Indicates that a notification is being sent to the peers.
        /// </summary>
        Notify,

        /// <summary>
        /// Indicates that a request is being sent to the peers.
        /// </summary>
        Request,

        /// <summary>
        /// Indicates than an item is being synced for an update action.
        /// </summary>
        Update,
    }
}
