/*
 * Flat, display-ready row for one patch on one system. It combines the patch's settings, its
 * activation time, its terminal counts (applied, total, failed, waiting) and its storage bucket,
 * file name and case references. Unlike PatchRecord, TerminalType is a plain string here, and the
 * row adds a waiting count and the IsMultiStackTargeted flag. ActivationTime is null when no
 * activation time is set.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class GlobalPatchRow
    {
        public string SystemId { get; set; }
        public long PatchId { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string TerminalType { get; set; }
        public DateTimeOffset? ActivationTime { get; set; }
        public int TerminalsApplied { get; set; }
        public int TerminalsTotal { get; set; }
        public int TerminalsFailed { get; set; }
        public int TerminalsWaiting { get; set; }
        public DateTimeOffset CreationTime { get; set; }
        public string Description { get; set; }
        public bool IsLocationGroupSpecific { get; set; }
        public bool IsReverted { get; set; }
        public bool IsReversionImmediate { get; set; }
        public bool IsImmediate { get; set; }
        public bool IsMultiStackTargeted { get; set; }
        public bool IsActive { get; set; }
        public string S3Bucket { get; set; }
        public string S3Filename { get; set; }
        public string LatestPosVersion { get; set; }
        public string ReleaseVersion { get; set; }
        public string JiraCaseNumber { get; set; }
        public string JiraDeploymentCaseNumber { get; set; }
        public string PatchHash { get; set; }
        public string PatchBundle { get; set; }
    }
}
