/*
 * Holds the fields a terminal's maintenance service reports. Unlike MaintenanceServiceStatus, it
 * also carries the terminal's name and type.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class MaintenanceServiceStatusUpdate
    {
        public int ReportingInterval { get; set; }
        public string Version { get; set; }
        public string BmsVersion { get; set; }
        public string TerminalName { get; set; }
        public TerminalType TerminalType { get; set; }
        public Guid GroupId { get; set; }

        public MaintenanceServiceStatusUpdate()
        {
        }

        /// <summary>
        /// Omitted optional values become null for the name, TerminalType.Unknown for the type and
        /// Guid.Empty for the group.
        /// </summary>
        public MaintenanceServiceStatusUpdate(int reportingInterval, string version, string bmsVersion, string terminalName = null, TerminalType terminalType = TerminalType.Unknown,
                                              Guid groupId = new Guid())
        {
            ReportingInterval = reportingInterval;
            Version = version;
            BmsVersion = bmsVersion;
            TerminalName = terminalName;
            TerminalType = terminalType;
            GroupId = groupId;
        }
    }
}
