/*
 * Status of one patch on one terminal, with the terminal's group, location and system names.
 * Status and LastModified are null until the terminal has reported.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class PatchStatusRecord
    {
        public long PatchId { get; set; }
        public int TerminalNumber { get; set; }
        public string TerminalName { get; set; }
        public TerminalType TerminalType { get; set; }
        public Guid GroupId { get; set; }
        public string GroupName { get; set; }
        public Guid LocationId { get; set; }
        public string LocationName { get; set; }
        public string SystemId { get; set; }
        public bool IsEnabled { get; set; }
        public PatchStatusType? Status { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        public string Details { get; set; }
    }
}
