using System;
using Pos.Windows.Enums;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// A synchronization task that failed or was restored: its name, the failure reason and any
    /// details.
    /// </summary>
    public class ClientSynchronizationTaskStatusEventArgs : EventArgs
    {
        public ClientSynchronizationTaskStatusEventArgs(string taskName, ClientSynchronizationTaskFailureReasons? failureReason, string details)
        {
            TaskName = taskName;
            FailureReason = failureReason;
            Details = details;
        }

        public string TaskName { get; }

        public ClientSynchronizationTaskFailureReasons? FailureReason { get; }

        public string Details { get; }
    }
}
