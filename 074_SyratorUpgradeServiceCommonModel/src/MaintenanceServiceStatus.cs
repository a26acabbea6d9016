/*
 * Reports one terminal's maintenance service: its installed version, BMS version, reporting
 * interval and last report time, together with its location and group. It uses the ServiceStatus
 * data type, so ids read "system_<id>_ServiceStatus". Its sort key is location_terminal, the same
 * scheme as the download status records.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class MaintenanceServiceStatus : UpgradeServiceModel
    {
        public string SystemId { get; set; }
        public Guid GroupId { get; set; }
        public Guid LocationId { get; set; }
        public DateTimeOffset LastModifiedTime { get; set; }
        public int ReportingInterval { get; set; }
        public int TerminalNumber { get; set; }
        public string Version { get; set; }
        public string BmsVersion { get; set; }

        public MaintenanceServiceStatus()
            : base(DataType.ServiceStatus)
        {
        }

        /// <summary>
        /// When groupId is omitted it stays Guid.Empty. LastModifiedTime is set to the current UTC
        /// time at construction.
        /// </summary>
        public MaintenanceServiceStatus(string systemId, Guid locationId, int terminalNumber, int reportingInterval,
                                        string version, string bmsVersion, Guid groupId = new Guid())
            : base(DataType.ServiceStatus)
        {
            SystemId = systemId;
            GroupId = groupId;
            LocationId = locationId;
            TerminalNumber = terminalNumber;
            ReportingInterval = reportingInterval;
            LastModifiedTime = DateTimeOffset.UtcNow;
            Version = version;
            BmsVersion = bmsVersion;
        }

        public override string CreateId()
        {
            return CreateId(SystemId);
        }

        public static string CreateId(string systemId)
        {
            // Example: "system_solmeren_ServiceStatus".
            return $"system_{systemId}_{DataType.ServiceStatus.ToString()}";
        }

        public override string CreateSortKey()
        {
            return CreateSortKey(LocationId, TerminalNumber);
        }

        /// <summary>
        /// Example: terminal 4 gives the location Guid followed by "_4".
        /// </summary>
        public static string CreateSortKey(Guid locationId, int terminalNumber)
        {
            return $"{locationId.ToString()}_{terminalNumber.ToString()}";
        }
    }
}
