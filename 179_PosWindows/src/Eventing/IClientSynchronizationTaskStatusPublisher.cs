using System;
using Pos.Windows.Enums;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Defines the functionality provided publish client state synchronization task success and failure notifications.
    /// </summary>

    public interface IClientSynchronizationTaskStatusPublisher
    {
        /// <summary>
        /// Event that is raised when a PosClientHost synchronization task encounters an error.
        /// </summary>

        event EventHandler<ClientSynchronizationTaskStatusEventArgs> ClientSynchronizationTaskFailure;

        /// <summary>
        /// Event that is raised when a PosClientHost synchronization task is successful, restoring the state from
        /// a previous operation failure.
        /// </summary>

        event EventHandler<ClientSynchronizationTaskStatusEventArgs> ClientSynchronizationTaskRestored;

        /// <summary>
        /// Publishes a failure notification.
        /// </summary>
        /// <param name="taskName">The name of the task that failed.</param>
        /// <param name="failureReason">The reason for the failure.</param>
        /// <param name="details">Any optional details about the failure.</param>

        void PublishFailure(string taskName, ClientSynchronizationTaskFailureReasons failureReason, string details = null);

        /// <summary>
        /// Publishes a success recovery notification.
        /// </summary>
        /// <param name="taskName">The name of the task that is being recovered.</param>
        /// <param name="originalFailureReason">The original failure reason.</param>

        void PublishRestored(string taskName, ClientSynchronizationTaskFailureReasons originalFailureReason);
    }
}
