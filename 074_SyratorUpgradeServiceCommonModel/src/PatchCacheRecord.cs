/*
 * Cached patch targeting data: activation, reversion flags, future-patch fields and the group and
 * location ids, held in HashSets so membership checks are direct.
 */
using System;
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class PatchCacheRecord
    {
        public long PatchId { get; set; }
        public string SystemId { get; set; }
        public bool IsLocationGroupSpecific { get; set; }
        public bool IsReverted { get; set; }
        public bool IsReversionImmediate { get; set; }
        public DateTimeOffset? ActivationTime { get; set; }
        public HashSet<Guid> GroupIds { get; set; }
        public HashSet<Guid> LocationIds { get; set; }
        public bool IsFuturePatch { get; set; }
        public string FuturePosVersion { get; set; }
    }
}
