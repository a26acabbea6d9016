namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    /// <summary>
    /// Raised by the download check when an upgrade or patch is to be downloaded.
    /// </summary>
    public class DownloadRequestedEventArgs : DownloadEventArgs
    {
        public DownloadRequestedEventArgs(UpgradeDetails upgradeDetails) : base(upgradeDetails, null)
        {
        }
    }
}
