/*
 * Event data for a download whose computed hash differs from the expected one; the message goes to
 * the DownloadEventArgs base and is also kept in FailureMessage.
 */
using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    public sealed class DownloadHashMismatchEventArgs : DownloadEventArgs
    {
        public string FailureMessage { get; }

        public DownloadHashMismatchEventArgs(UpgradeDetails upgradeDetails, string failureMessage) : base(upgradeDetails, failureMessage)
        {
            FailureMessage = failureMessage;
        }
    }
}
