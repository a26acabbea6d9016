/*
 * Names the appSettings keys the service reads. Each constant holds its own identifier through
 * nameof, so the key text always equals the member name.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Keys of the appSettings in the service's app.config.
    /// </summary>
    public static class ConfigSettings
    {
        /// <summary>
        /// Because of nameof, renaming any constant here also renames the key that must appear in
        /// the configuration file, so the file and this class have to change together.
        /// </summary>
        public const string BmsVersionCheckFrequencyInSeconds = nameof(BmsVersionCheckFrequencyInSeconds);
        public const string DefaultInstallDirectory = nameof(DefaultInstallDirectory);
        public const string DefaultMsiExtractionDirectory = nameof(DefaultMsiExtractionDirectory);
        public const string DefaultPatchDirectory = nameof(DefaultPatchDirectory);
        public const string DefaultPatchNetFinalDirectory = nameof(DefaultPatchNetFinalDirectory);
        public const string DefaultUpgradeDirectory = nameof(DefaultUpgradeDirectory);
        public const string HeartbeatFrequencyInSeconds = nameof(HeartbeatFrequencyInSeconds);
        public const string LogFileUploadingIntervalSeconds = nameof(LogFileUploadingIntervalSeconds);
        public const string LogFolderMonitoringIntervalSeconds = nameof(LogFolderMonitoringIntervalSeconds);
        public const string SqliteConnectionString = nameof(SqliteConnectionString);
        public const string VersionCheckFrequencyInSeconds = nameof(VersionCheckFrequencyInSeconds);
    }
}
