/*
 * Describes one patch: who created it, which terminal type it targets, its files and storage
 * location, its group and location targets, and its applied and failed counts. It also carries
 * activation, reversion and future-patch settings.
 */
using System;
using System.Collections.Generic;

namespace Syrator.UpgradeService.Common.Models
{
    public class PatchRecord
    {
        public long PatchId { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public DateTimeOffset CreationTime { get; set; }
        public string Description { get; set; }
        public bool IsLocationGroupSpecific { get; set; }
        public bool IsReverted { get; set; }
        public bool IsActive { get; set; }
        public bool IsImmediate { get; set; }
        public int TerminalsTotal { get; set; }
        public int TerminalsApplied { get; set; }
        public int TerminalsFailed { get; set; }
        public PatchTerminalType TerminalType { get; set; }
        public List<string> FileNames { get; set; }
        public string S3Bucket { get; set; }
        public string S3Filename { get; set; }
        public string SystemId { get; set; }
        public string LatestPOSVersion { get; set; }
        public string PatchUrl { get; set; }
        public List<Guid> GroupIds { get; set; }
        public List<Guid> LocationIds { get; set; }
        public string JiraCaseNumber { get; set; }
        public string JiraDeploymentCaseNumber { get; set; }
        public string PatchHash { get; set; }
        public DateTimeOffset? ActivationTime { get; set; }
        public long? PatchCollectionId { get; set; }
        /// <summary>
        /// True when ActivationTime lies in the future, compared in UTC. It is also true for an
        /// active future patch whose FuturePosVersion is null or empty. Example: with no
        /// ActivationTime, IsFuturePatch true, IsActive true and an empty FuturePosVersion, it is
        /// true; setting FuturePosVersion to "5.1" makes it false.
        /// </summary>
        public bool CanBeDeletedOrRemoveStacks => (ActivationTime.HasValue && ActivationTime.Value.UtcDateTime > DateTime.UtcNow) ||
                                                  (IsFuturePatch && string.IsNullOrEmpty(FuturePosVersion) && IsActive == true);
        /// <summary>
        /// Nullable but starts as false, so a null here only comes from explicit assignment or
        /// input.
        /// </summary>
        public bool? IsReversionImmediate { get; set; } = false;
        public bool IsFuturePatch { get; set; }
        public string FuturePosVersion { get; set; }
        public string PatchBundle { get; set; }
    }
}
