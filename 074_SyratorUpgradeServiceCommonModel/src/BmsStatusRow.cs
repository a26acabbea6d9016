/*
 * Flat row that joins a terminal's group, location, name, type and number with its BMS status
 * text, BMS version and the two feature-flag settings. The status and terminal type are plain
 * strings here, not enums.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class BmsStatusRow
    {
        public string Group { get; set; }
        public string Location { get; set; }
        public Guid LocationId { get; set; }
        public Guid GroupId { get; set; }
        public string TerminalType { get; set; }
        public string TerminalName { get; set; }
        public string Status { get; set; }
        public int TerminalNumber { get; set; }
        public string BmsVersion { get; set; }
        public bool PosFeatureFlag { get; set; }
        public bool BmsFeatureFlag { get; set; }
    }
}
