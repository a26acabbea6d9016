namespace Pos.Windows.Tasks
{
    /// <summary>
    /// Each task lists which synchronization types it needs, connection or state, before
    /// Synchronize can force a client update.
    /// </summary>
    public interface IClientSynchronizationTask
    {
        /// <summary>
        /// List of dependencies needed to execute <see cref="Synchronize"/>.
        /// </summary>
        SynchronizationType[] ClientSynchronizationTaskDependencies { get; }

        /// <summary>
        /// Method that should force a synchronization of the client with a server.
        /// </summary>
        SynchronizationTaskStatus Synchronize();
    }

    /// <summary>
    /// The types of synchronization you can have.
    /// </summary>
    public enum SynchronizationType
    {
        Connection,
        State,

        Database
    }
}
