/*
 * Record kinds; their names are written into stored ids and serialised DataType values.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public enum DataType
    {
        DownloadStatusLegacy,
        ServiceStatus,
        UpgradeRecord,
        LocationTopology,
        PatchRecord,
        DownloadStatus
    }
}
