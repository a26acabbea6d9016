using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    internal sealed class DownloadHashMismatchEventArgs : EventArgs
    {
        public UpgradeDetails UpgradeDetails { get; }

        public string FailureMessage { get; }

        public DownloadHashMismatchEventArgs(UpgradeDetails upgradeDetails, string failureMessage)
        {
            UpgradeDetails = upgradeDetails;
            FailureMessage = failureMessage;
        }
    }
}
