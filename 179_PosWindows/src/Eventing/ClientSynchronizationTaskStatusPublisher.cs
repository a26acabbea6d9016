/*
 * Raises the failure and restore events to whatever handlers are attached, building fresh event
 * arguments for each notification.
 */
using System;
using Pos.Windows.Enums;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Raises the synchronization task failure and restore notifications to their subscribers.
    /// </summary>
    public class ClientSynchronizationTaskStatusPublisher : IClientSynchronizationTaskStatusPublisher
    {
        public event EventHandler<ClientSynchronizationTaskStatusEventArgs> ClientSynchronizationTaskFailure;

        public event EventHandler<ClientSynchronizationTaskStatusEventArgs> ClientSynchronizationTaskRestored;

        public void PublishFailure(string taskName, ClientSynchronizationTaskFailureReasons failureReason, string details = null)
        {
            // With no subscribers ?. skips the whole call, so no arguments are built.
            ClientSynchronizationTaskFailure?.Invoke(this, new ClientSynchronizationTaskStatusEventArgs(taskName, failureReason, details));
        }

        public void PublishRestored(string taskName, ClientSynchronizationTaskFailureReasons originalFailureReason)
        {
            // A restore reports the reason the task originally failed and never carries details.
            ClientSynchronizationTaskRestored?.Invoke(this, new ClientSynchronizationTaskStatusEventArgs(taskName, originalFailureReason, null));
        }
    }
}
