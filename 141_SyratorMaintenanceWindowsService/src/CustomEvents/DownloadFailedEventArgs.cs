using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    internal sealed class DownloadFailedEventArgs : EventArgs
    {
        public UpgradeDetails UpgradeDetails { get; }

        public string FailureMessage { get; }

        public DownloadFailedEventArgs(UpgradeDetails upgradeDetails, string failureMessage)
        {
            UpgradeDetails = upgradeDetails;
            FailureMessage = failureMessage;
        }
    }
}
