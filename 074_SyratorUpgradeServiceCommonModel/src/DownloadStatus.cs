/*
 * Records one terminal's download progress within a system: its status code, its retry count, the
 * version it fetched and the time of its last attempt. Each record is addressed by a per-system id
 * from CreateId and a location-and-terminal sort key. All download statuses of one system
 * therefore share one id and are told apart by terminal.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class DownloadStatus : UpgradeServiceModel
    {
        public string Details { get; set; }
        public Guid LocationId { get; set; }
        public int RetriedCount { get; set; }
        public DownloadStatusType StatusCode { get; set; }
        public string SystemId { get; set; }
        public int TerminalNumber { get; set; }
        public string VersionDownloaded { get; set; }
        public DateTimeOffset LastDownloadAttemptTime { get; set; }

        public DownloadStatus()
            : base(DataType.DownloadStatus)
        {
        }

        /// <summary>
        /// The integer status code is cast straight to DownloadStatusType, so callers pass that
        /// enum's numeric value. SystemId is not set here and must be assigned before CreateId is
        /// used.
        /// </summary>
        public DownloadStatus(
            Guid locationId,
            int terminalNumber,
            int retriedCount,
            int statusCode,
            string versionDownloaded,
            string details,
            DateTimeOffset lastDownloadAttemptTime)
            : base(DataType.DownloadStatus)
        {
            Details = details;
            LocationId = locationId;
            RetriedCount = retriedCount;
            StatusCode = (DownloadStatusType)statusCode;
            TerminalNumber = terminalNumber;
            VersionDownloaded = versionDownloaded;
            LastDownloadAttemptTime = lastDownloadAttemptTime;
        }

        public override string CreateId()
        {
            return CreateId(SystemId);
        }

        /// <summary>
        /// Example: systemId "solmeren" gives "system_solmeren_DownloadStatus"; the enum name keeps these ids
        /// apart from other record types of the same system.
        /// </summary>
        public static string CreateId(string systemId)
        {
            return $"system_{systemId}_{DataType.DownloadStatus.ToString()}";
        }

        public override string CreateSortKey()
        {
            return CreateSortKey(LocationId, TerminalNumber);
        }

        /// <summary>
        /// Example: terminal 12 gives the location Guid in its default hyphenated form followed by
        /// "_12", so each location and terminal pair maps to its own key.
        /// </summary>
        public static string CreateSortKey(Guid locationId, int terminalNumber)
        {
            return $"{locationId.ToString()}_{terminalNumber.ToString()}";
        }
    }
}
