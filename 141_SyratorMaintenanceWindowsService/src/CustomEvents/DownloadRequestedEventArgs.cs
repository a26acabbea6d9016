using System;
using System.Collections.Generic;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    /// <summary>
    /// Raised by the download check with the upgrades and patches that are to be downloaded.
    /// </summary>
    public class DownloadRequestedEventArgs : EventArgs
    {
        public List<UpgradeDetails> UpgradeDetails { get; }

        public DownloadRequestedEventArgs(List<UpgradeDetails> upgradeDetails)
        {
            UpgradeDetails = upgradeDetails;
        }
    }
}
