namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Defines the results of a file download.
    /// </summary>
    internal enum DownloadFileResult
    {
        /// <summary>
        /// Result of one file download.
        /// </summary>
        Success,
        /// <summary>
        /// Abort is a separate outcome from Fail.
        /// </summary>
        Abort,
        /// <summary>
        /// The download did not succeed.
        /// </summary>
        Fail
    }
}
