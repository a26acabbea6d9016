/*
 * Executable and process names, the download port, and the timings and arguments used with the
 * Register and Kitchen terminal programs.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    internal static class TerminalConstants
    {
        public const string CmdExeName = "cmd.exe";
        public const int DefaultTcpDownloadPort = 10090;
        public const int DelayAfterRestartIntervalSeconds = 10;
        public const int ExpectedHeartbeatIntervalSeconds = 5;
        public const string KitchenExeName = "Kitchen.exe";
        public const string KitchenProcessName = "Kitchen";
        public const string RegisterExeName = "Register.exe";
        public const string RegisterProcessName = "Register";
        /// <summary>
        /// 5000 ms is five seconds.
        /// </summary>
        public const int RetryTimeInMs = 5000;
        /// <summary>
        /// Begins with a space so it can be appended directly after an executable path.
        /// </summary>
        public const string UpgradeArgument = " /UpgradeSelf";
    }
}
