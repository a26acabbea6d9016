namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Keys of the terminal's JSON configuration file (AppConfigurationManager.JsonConfigPath).
    /// </summary>
    public enum ConfigFileKeys
    {
        BmsPerformSelfUpgrade,
        IsfsUrl,
        LocationId,
        TerminalId,
        TerminalName,
        TerminalNumber,
        TerminalType,
        UpgradeServiceUrl,
        Version
    }
}
