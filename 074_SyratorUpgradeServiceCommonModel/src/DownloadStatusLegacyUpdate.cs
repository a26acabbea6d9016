/*
 * Holds the changeable fields of a legacy download status: retry count, status text and version.
 * Version corresponds to VersionDownloaded on DownloadStatusLegacy.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class DownloadStatusLegacyUpdate
    {
        public int RetriedCount { get; set; }
        public string Status { get; set; }
        public string Version { get; set; }

        public DownloadStatusLegacyUpdate()
        {
        }

        public DownloadStatusLegacyUpdate(int retriedCount, string status, string version)
        {
            RetriedCount = retriedCount;
            Status = status;
            Version = version;
        }
    }
}
