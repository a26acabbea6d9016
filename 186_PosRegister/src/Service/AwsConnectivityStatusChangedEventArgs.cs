using System;

namespace Pos.Register.Service
{
    /// <summary>
    /// Raised by IAwsConnectivityStatusService.StatusChanged with the new status.
    /// </summary>
    public class AwsConnectivityStatusChangedEventArgs : EventArgs
    {
        public AwsConnectivityStatusChangedEventArgs(AwsConnectivityStatus status)
        {
            Status = status;
        }

        public AwsConnectivityStatus Status { get; }
    }
}
