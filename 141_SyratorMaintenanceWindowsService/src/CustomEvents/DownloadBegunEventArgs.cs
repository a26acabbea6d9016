/*
 * Event data for a download that has begun; passes its upgrade details and null to the
 * DownloadEventArgs base.
 */
namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    public class DownloadBegunEventArgs : DownloadEventArgs
    {
        public DownloadBegunEventArgs(UpgradeDetails upgradeDetails) : base(upgradeDetails, null)
        {
        }
    }
}
