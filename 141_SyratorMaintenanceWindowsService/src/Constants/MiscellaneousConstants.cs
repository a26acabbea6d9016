/*
 * Shared settings that belong to no other group: intervals in seconds, folder and file names for
 * the upgrade, patch and MSI extraction directories, retry limits, installer command-line switches
 * and the SQLite connection string.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Contains constants that do not fit in any of the other groups.
    /// </summary>
    public static class MiscellaneousConstants
    {
        /// <summary>
        /// 21600 seconds is six hours.
        /// </summary>
        public const int BmsVersionCheckInSeconds = 21600;
        public const string BmsLogPath = @"logs\BMS";
        public const string DefaultSyratorPosDirectory = @"C:\Syrator\Pos";
        /// <summary>
        /// 300 seconds is five minutes.
        /// </summary>
        public const int DefaultHeartbeatSeconds = 300;
        public const int DefaultReportingIntervalInSeconds = 300;
        public const int DefaultLogFileUploadingIntervalSeconds = 30;
        /// <summary>
        /// 3600 seconds is one hour.
        /// </summary>
        public const int DefaultLogFolderMonitoringIntervalSeconds = 3600;
        public const string EndOfFile = "<EOF>";
        public const int MaxDownloadAttempts = 5;
        public const int MaxPatchDownloadAttempts = 3;
        public const string MsiExtension = ".msi";
        public const string PatchExtension = ".exe";
        public const string ProcDumpExe = "procdump.exe";
        public const string ProcDumpProcessName = "procdump";
        public const string ServiceExeName = "Pos.InStore.Maintenance.WindowsService.exe";
        /// <summary>
        /// Windows Installer switches: /qn runs with no user interface, and /l*vx writes a verbose
        /// log with extra debugging detail to Install.log.
        /// </summary>
        public const string SilentInstallArguments = @"/qn /l*vx ""Install.log""";
        /// <summary>
        /// Data Source starts with the |AppFolder| token followed directly by bms.db, so the token
        /// must stand for a folder path that ends in a separator.
        /// </summary>
        public const string SqliteConnectionString = "Data Source=|AppFolder|bms.db;Version=3;Pooling=True;Max Pool Size=100;";
        public const string TempFileExtension = ".part";
        /// <summary>
        /// Same switches as SilentInstallArguments, plus the package property STARTTERMINAL=0.
        /// </summary>
        public const string TerminalInstallSilentArguments = @"/qn STARTTERMINAL=0 /l*vx ""Install.log""";
        public const string UpgradeDirectoryName = "Upgrade";
        public const string PatchDirectoryName = "Patches";
        public const string MsiExtractionDirectoryName = "Msi_Extraction";
        public const string PatchNetFinalDirectoryName = "Patches_NetFinal";
        public const int maxLaunchRetryAttempts = 3;
    }
}
