/*
 * Holds the changeable fields of a DownloadStatus. StatusCode is kept as an int here and becomes a
 * DownloadStatusType only when it is passed to the DownloadStatus constructor, which casts it.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class DownloadStatusUpdate
    {
        public int RetriedCount { get; set; }
        public string VersionDownloaded { get; set; }
        public string Details { get; set; }
        public DateTimeOffset LastDownloadAttemptTime { get; set; }
        public int StatusCode { get; set; }

        public DownloadStatusUpdate()
        {
        }

        public DownloadStatusUpdate(
            int retriedCount,
            string versionDownloaded,
            string details,
            int statusCode,
            DateTimeOffset lastDownloadAttemptTime)
        {
            RetriedCount = retriedCount;
            VersionDownloaded = versionDownloaded;
            Details = details;
            StatusCode = statusCode;
            LastDownloadAttemptTime = lastDownloadAttemptTime;
        }
    }
}
