/*
 * Returns either a patch record or an upgrade record after a status update.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class StatusUpdateResult
    {
        public PatchRecord PatchRecord { get; set; }
        public UpgradeRecord UpgradeRecord { get; set; }
    }
}
