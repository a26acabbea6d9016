/*
 * Gathers one patch with its per-terminal statuses, its selected groups and locations, and its
 * target stacks.
 */
using Syrator.UpgradeService.Common.Models.StackTopologyUI;
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class PatchDetailsRecord
    {
        public PatchRecord PatchRecord { get; set; }
        public List<PatchStatusRecord> PatchStatusRecords { get; set; }
        public StackTopology SelectedGroupsAndLocations { get; set; }
        public List<string> PatchStacks { get; set; }
    }
}
