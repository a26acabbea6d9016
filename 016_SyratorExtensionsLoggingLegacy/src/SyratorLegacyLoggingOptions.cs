using System.Configuration;

namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Extended options for legacy Syrator logging components.
/// </summary>
public class SyratorLegacyLoggingOptions : SyratorLoggingOptions {
    /// <summary>
    /// Whether the service version information should be added to the log context.
    /// </summary>
    public bool AddServiceVersion { get; set; } = true;

    /// <summary>
    /// Whether the system ID should be added to the log context.
    /// </summary>
    public bool AddSystemId { get; set; } = true;

    /// <summary>
    /// The name of the Windows event log to write to.
    /// </summary>
    public string EventLogLogName { get; set; } = Syrator.Extensions.Logging.Legacy.Constants.EventLogLogName;

    /// <summary>
    /// The name of the Windows event log source to write as.
    /// </summary>
    public string? EventLogSourceName { get; set; }

    /// <summary>
    /// Whether logs should be written to the Windows event log.
    /// </summary>
    public bool IsEventLogLoggingEnabled { get; set; }

    /// <summary>
    /// The name of the service to use when logging.
    /// </summary>
    public string? ServiceName { get; set; }

    /// <summary>
    /// Verifies essential but optional values. If validation fails then <see cref="ConfigurationErrorsException"/> is
    /// thrown.
    /// </summary>
    /// <exception cref="ConfigurationErrorsException">Thrown when validation fails.</exception>
    public virtual void Validate() {
        // Both names are needed because the event log sink is created with this source and log
        // name; a missing source name would otherwise surface only when the sink is built.
        if (this.IsEventLogLoggingEnabled) {
            if (string.IsNullOrWhiteSpace(this.EventLogLogName) || string.IsNullOrWhiteSpace(this.EventLogSourceName)) {
                throw new ConfigurationErrorsException("'EventLogLogName' and 'EventLogSourceName' must be set when event log logging is enabled.");
            }
        }

        // JSON and plain text output share one path base, so either flag alone requires it.
        // Console and event log output never need a path.
        if (this.IsJsonLoggingEnabled || this.IsPlainTextLoggingEnabled) {
            if (string.IsNullOrWhiteSpace(this.PathAndFileNameBase)) {
                throw new ConfigurationErrorsException("'PathAndFileNameBase' must be set when text file logging is enabled.");
            }
        }
    }
}
