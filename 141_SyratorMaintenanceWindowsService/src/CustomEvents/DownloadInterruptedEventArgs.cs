using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    internal sealed class DownloadInterruptedEventArgs : EventArgs
    {
        public UpgradeDetails UpgradeDetails { get; }

        public string FailureMessage { get; }

        public DownloadInterruptedEventArgs(UpgradeDetails upgradeDetails, string failureMessage)
        {
            UpgradeDetails = upgradeDetails;
            FailureMessage = failureMessage;
        }
    }
}
