using System.Configuration;
using Syrator.Extensions.Logging.Legacy.Filtering;
using Microsoft.Extensions.Logging;

namespace Syrator.Extensions.Logging.Legacy;

/// <inheritdoc />
public class LoggingConfiguration : ConfigurationSection {
    /// <summary>
    /// These strings are the attribute names in the configuration file, and they are
    /// case-sensitive. Renaming one breaks existing configuration files.
    /// </summary>
    private const string _EventLogLogName = "eventLogLogName";
    private const string _EventLogSourceName = "eventLogSourceName";
    private const string _FileSizeLimitBytes = "fileSizeLimitBytes";
    private const string _Filter = "filter";
    private const string _Filters = "filters";
    private const string _IsConsoleLoggingEnabled = "isConsoleLoggingEnabled";
    private const string _IsEventLogLoggingEnabled = "isEventLogLoggingEnabled";
    private const string _IsJsonLoggingEnabled = "isJsonLoggingEnabled";
    private const string _IsPlainTextLoggingEnabled = "isPlainTextLoggingEnabled";
    private const string _MinimumLogLevel = "minimumLogLevel";
    private const string _PathAndFileNameBase = "pathAndFileNameBase";
    private const string _RetainedFileLimitCount = "retainedFileLimitCount";

    /// <summary>
    /// The event log name.
    /// </summary>
    [ConfigurationProperty(_EventLogLogName, IsRequired = false, DefaultValue = Constants.EventLogLogName)]
    public string EventLogLogName => (string)this[_EventLogLogName];

    /// <summary>
    /// The event source name.
    /// </summary>
    [ConfigurationProperty(_EventLogSourceName, IsRequired = false)]
    public string? EventLogSourceName => (string?)this[_EventLogSourceName];

    /// <summary>
    /// The file size limit.
    /// </summary>
    [ConfigurationProperty(_FileSizeLimitBytes, IsRequired = false, DefaultValue = 10485760)]
    public int FileSizeLimitBytes => (int)this[_FileSizeLimitBytes];

    /// <summary>
    /// The log level overrides.
    /// </summary>
    [ConfigurationProperty(_Filters)]
    [ConfigurationCollection(typeof(Filters), AddItemName = _Filter)]
    public Filters Filters => (Filters)this[_Filters];

    /// <summary>
    /// Whether console logging is enabled.
    /// </summary>
    [ConfigurationProperty(_IsConsoleLoggingEnabled, IsRequired = false, DefaultValue = false)]
    public bool IsConsoleLoggingEnabled => (bool)this[_IsConsoleLoggingEnabled];

    /// <summary>
    /// Whether event logging is enabled.
    /// </summary>
    [ConfigurationProperty(_IsEventLogLoggingEnabled)]
    public bool IsEventLogLoggingEnabled => (bool)this[_IsEventLogLoggingEnabled];

    /// <summary>
    /// Whether JSON logging is enabled.
    /// </summary>
    [ConfigurationProperty(_IsJsonLoggingEnabled)]
    public bool IsJsonLoggingEnabled => (bool)this[_IsJsonLoggingEnabled];

    /// <summary>
    /// Whether plain text logging is enabled.
    /// </summary>
    [ConfigurationProperty(_IsPlainTextLoggingEnabled, IsRequired = false, DefaultValue = false)]
    public bool IsPlainTextLoggingEnabled => (bool)this[_IsPlainTextLoggingEnabled];

    /// <summary>
    /// The minimum log level threshold.
    /// </summary>
    [ConfigurationProperty(_MinimumLogLevel, IsRequired = false, DefaultValue = "Information")]
    public LogLevel MinimumLogLevel => (LogLevel)this[_MinimumLogLevel];

    /// <summary>
    /// The path and file base name.
    /// </summary>
    [ConfigurationProperty(_PathAndFileNameBase, IsRequired = false)]
    public string? PathAndFileNameBase => (string?)this[_PathAndFileNameBase];

    /// <summary>
    /// The limit on the number of preserved log files.
    /// </summary>
    [ConfigurationProperty(_RetainedFileLimitCount, IsRequired = false, DefaultValue = 50)]
    public int RetainedFileLimitCount => (int)this[_RetainedFileLimitCount];
}
