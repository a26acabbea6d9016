/*
 * Event data for a failed download: the upgrade details plus a failure message, which goes to the
 * DownloadEventArgs base and is also kept in FailureMessage.
 */
using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    public sealed class DownloadFailedEventArgs : DownloadEventArgs
    {
        public string FailureMessage { get; }

        public DownloadFailedEventArgs(UpgradeDetails upgradeDetails, string failureMessage) : base(upgradeDetails, failureMessage)
        {
            FailureMessage = failureMessage;
        }
    }
}
