namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Determines the status of a download to set for the UpgradeHistory
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// There is no a current download.
        /// </summary>
        Idle = 0,

        /// <summary>
        /// There is a current download.
        /// </summary>
        Downloading = 1,

        /// <summary>
        /// The download completed.
        /// </summary>
        DownloadCompleted = 2,

        /// <summary>
        /// The download failed.
        /// </summary>
        DownloadFailed = 3,

        /// <summary>
        /// The download was canceled.
        /// </summary>
        DownloadCanceled = 4,

        /// <summary>
        /// The downloaded file hash does not match the expected hash.
        /// </summary>
        DownloadHashMismatch = 5,

        /// <summary>
        /// The download was interrupted because of an exception.
        /// </summary>
        DownloadInterrupted = 6
    }
}
