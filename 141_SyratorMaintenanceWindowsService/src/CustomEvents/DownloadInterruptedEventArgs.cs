/*
 * Event data for a download that threw after part of the file already existed; the message, which
 * includes that byte count, reaches both the base and FailureMessage.
 */
using System;

using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    public sealed class DownloadInterruptedEventArgs : DownloadEventArgs
    {
        public string FailureMessage { get; }

        public DownloadInterruptedEventArgs(UpgradeDetails upgradeDetails, string failureMessage) : base(upgradeDetails, failureMessage)
        {
            FailureMessage = failureMessage;
        }
    }
}
