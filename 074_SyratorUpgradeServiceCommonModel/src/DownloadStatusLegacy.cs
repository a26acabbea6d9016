/*
 * Older form of a terminal's download record, with a free-text Status in place of a status code.
 * Ids and sort keys follow the same system and location_terminal scheme as DownloadStatus, but the
 * id carries the DownloadStatusLegacy type name. Both kinds can therefore be stored for the same
 * system without their ids colliding.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class DownloadStatusLegacy : UpgradeServiceModel
    {
        public DateTimeOffset LastModifiedTime { get; set; }
        public Guid LocationId { get; set; }
        public int RetriedCount { get; set; }
        public string Status { get; set; }
        public string SystemId { get; set; }
        public int TerminalNumber { get; set; }
        public string VersionDownloaded { get; set; }

        public DownloadStatusLegacy() : base(DataType.DownloadStatusLegacy)
        {
        }

        /// <summary>
        /// Stamps LastModifiedTime with the current UTC time. The parameterless constructor leaves
        /// it at default(DateTimeOffset).
        /// </summary>
        public DownloadStatusLegacy(string systemId, Guid locationId, int terminalNumber, string status, string versionDownloaded, int retriedCount)
            : base(DataType.DownloadStatusLegacy)
        {
            LocationId = locationId;
            TerminalNumber = terminalNumber;
            Status = status;
            VersionDownloaded = versionDownloaded;
            SystemId = systemId;
            RetriedCount = retriedCount;
            LastModifiedTime = DateTimeOffset.UtcNow;
        }

        public override string CreateId()
        {
            return CreateId(SystemId);
        }

        /// <summary>
        /// Example: systemId "solmeren" gives "system_solmeren_DownloadStatusLegacy".
        /// </summary>
        public static string CreateId(string systemId)
        {
            return $"system_{systemId}_{DataType.DownloadStatusLegacy.ToString()}";
        }

        public override string CreateSortKey()
        {
            return CreateSortKey(LocationId, TerminalNumber);
        }

        public static string CreateSortKey(Guid locationId, int terminalNumber)
        {
            return $"{locationId.ToString()}_{terminalNumber.ToString()}";
        }
    }
}
