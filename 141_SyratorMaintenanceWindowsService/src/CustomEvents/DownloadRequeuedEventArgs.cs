/*
 * Event data for a requeued download; passes its upgrade details and null to the DownloadEventArgs
 * base constructor.
 */
namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    public class DownloadRequeuedEventArgs : DownloadEventArgs
    {
        public DownloadRequeuedEventArgs(UpgradeDetails upgradeDetails) : base(upgradeDetails, null)
        {
        }
    }
}
