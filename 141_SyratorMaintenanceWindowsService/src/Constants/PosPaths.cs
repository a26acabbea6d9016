namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Default folder and file names of the terminal software, used where app.config names none.
    /// </summary>
    public static class PosPaths
    {
        public const string InstallPath = MiscellaneousConstants.DefaultSyratorPosDirectory;
        public const string Upgrade = MiscellaneousConstants.UpgradeDirectoryName;
        public const string Patches = MiscellaneousConstants.PatchDirectoryName;
        public const string PatchesNetFinal = MiscellaneousConstants.PatchNetFinalDirectoryName;
        public const string MsiExtraction = MiscellaneousConstants.MsiExtractionDirectoryName;
        public const string SqliteDatabaseName = "bms.db";
    }
}
