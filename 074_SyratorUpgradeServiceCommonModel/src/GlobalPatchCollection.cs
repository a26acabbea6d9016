/*
 * Links one system's regional patch id to a patch collection id.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class GlobalPatchCollection
    {
        public string SystemId { get; set; }
        public long RegionalPatchId { get; set; }
        public long PatchCollectionId { get; set; }
    }
}
