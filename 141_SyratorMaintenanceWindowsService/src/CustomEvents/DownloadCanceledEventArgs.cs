/*
 * Event data for a canceled download; passes its upgrade details and null to the DownloadEventArgs
 * base constructor.
 */
namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    using Models;

    public class DownloadCanceledEventArgs : DownloadEventArgs
    {
        public DownloadCanceledEventArgs(UpgradeDetails upgradeDetails) : base(upgradeDetails, null)
        {
        }
    }
}
