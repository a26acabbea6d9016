/*
 * Groups the latest POS and BMS upgrade records with the currently active patches.
 */
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class LatestUpgradesAndActivePatches
    {
        public UpgradeRecord PosUpgrade { get; set; }
        public UpgradeRecord BmsUpgrade { get; set; }
        public List<PatchRecord> PatchRecords { get; set; }
    }
}
