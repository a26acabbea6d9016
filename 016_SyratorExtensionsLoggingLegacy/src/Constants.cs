namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Constants that can be used within the legacy extensions.
/// </summary>
public static class Constants {
    /// <summary>
    /// Default value for configuration section name.
    /// </summary>
    public const string DefaultConfigurationSectionName = "pos.logging";

    /// <summary>
    /// Default value for the event log log name.
    /// </summary>
    public const string EventLogLogName = "Syrator";
}
