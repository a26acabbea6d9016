/*
 * Defaults apply when the LoggingOptions configuration section omits a key.
 */
namespace InStore.CommunicationHub.Logging;

internal class LoggingOptions
{
    public string LogLevel { get; set; } = "Information";
    public int RetentionDays { get; set; } = 30;
    public int MaxLogSizeInMb { get; set; } = 10;
}
