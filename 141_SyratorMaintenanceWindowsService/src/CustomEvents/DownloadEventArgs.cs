using System;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    /// <summary>
    /// Base of the download outcome events: the upgrade it concerns, an optional message and the
    /// correlation id that ties the log entries and status reports of one download together.
    /// </summary>
    public abstract class DownloadEventArgs : EventArgs
    {
        public UpgradeDetails UpgradeDetails { get; }

        public string Message { get; }

        public Guid CorrelationId { get; }

        protected DownloadEventArgs(UpgradeDetails upgradeDetails, string message)
        {
            UpgradeDetails = upgradeDetails;
            Message = message;
            CorrelationId = Guid.NewGuid();
        }
    }
}
