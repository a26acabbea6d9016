/*
 * Pairs one patch record with the ids of the systems it targets.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class GlobalPatchRecord
    {
        public List<string> SystemIds { get; set; }
        public PatchRecord PatchRecord { get; set; }
    }
}
