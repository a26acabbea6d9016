/*
 * Event data for a completed download; passes its upgrade details and null to the
 * DownloadEventArgs base constructor.
 */
namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    public class DownloadCompletedEventArgs : DownloadEventArgs
    {
        public DownloadCompletedEventArgs(UpgradeDetails upgradeDetails) : base(upgradeDetails, null)
        {
        }
    }
}
