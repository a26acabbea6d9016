/*
 * Fixed strings: the download check's logging name, the Windows event log name, and the source
 * that writes to it.
 */
namespace Syrator.Maintenance.WindowsService.Helpers
{
    /// <summary>
    /// Names the service logs under.
    /// </summary>
    public static class Constants
    {
        public const string DOWNLOAD_CHECK_SERVICE = "DownloadCheckService";
        public const string EVENT_LOG_NAME = "Syrator";
        public const string EVENT_LOG_SOURCE = "Syrator Maintenance Service";
    }
}
