/*
 * Builds legacy logging options from an app config section. The section is loaded through
 * ConfigurationManager, its values are copied into a new options object, its filter elements
 * become log filters, and an optional callback can then adjust the result. A missing section
 * throws before any options are created.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Syrator.Extensions.Logging.Legacy.Filtering;
using Microsoft.Extensions.Logging;
using Serilog.Events;

namespace Syrator.Extensions.Logging.Legacy;

/// <inheritdoc cref="ISyratorLegacyLoggingOptionsBuilder"/>
public class SyratorLegacyLoggingOptionsBuilder : ISyratorLegacyLoggingOptionsBuilder {
    /// <summary>
    /// A filter whose source context matches one of these names exactly, with a case-sensitive
    /// comparison, produces no log filter.
    /// </summary>
    private static readonly string[] IgnoredLogLevelAliases = {
        "Console",
        "Debug",
        "EventLog",
        "AzureAppServices",
        "TraceSource",
        "EventSource",
        "Default"
    };

    /// <inheritdoc />
    public SyratorLegacyLoggingOptions Build(Action<SyratorLegacyLoggingOptions>? configure = null, string configurationSectionName = Constants.DefaultConfigurationSectionName) {
        var configuration = LoadConfiguration(configurationSectionName);
        var options = new SyratorLegacyLoggingOptions {
            EventLogLogName = configuration.EventLogLogName,
            EventLogSourceName = configuration.EventLogSourceName,
            FileSizeLimitBytes = configuration.FileSizeLimitBytes,
            IsConsoleLoggingEnabled = configuration.IsConsoleLoggingEnabled,
            IsEventLogLoggingEnabled = configuration.IsEventLogLoggingEnabled,
            IsJsonLoggingEnabled = configuration.IsJsonLoggingEnabled,
            IsPlainTextLoggingEnabled = configuration.IsPlainTextLoggingEnabled,
            MinimumLogLevel = configuration.MinimumLogLevel,
            PathAndFileNameBase = configuration.PathAndFileNameBase,
            RetainedFileLimitCount = configuration.RetainedFileLimitCount,
            LogFilters = ParseLogFilters(configuration.Filters)
        };
        // Runs after every configuration value has been copied, so the callback can override
        // anything read from the file.
        configure?.Invoke(options);
        return options;
    }

    private LoggingConfiguration LoadConfiguration(string sectionName) {
        // The as cast gives null both when the section is absent and when it is registered with
        // another handler type, so both cases raise the same error.
        var configuration = ConfigurationManager.GetSection(sectionName) as LoggingConfiguration;
        if (configuration == null) {
            throw new ConfigurationErrorsException($"Unable to read configuration section '{sectionName}'.");
        }
        return configuration;
    }

    private SyratorLogFilter[] ParseLogFilters(Filters filterConfigs) {
        var logFilters = new List<SyratorLogFilter>();

        foreach (Filter filterConfig in filterConfigs) {
            // A filter entry for "Default", for example, is skipped here.
            if (IgnoredLogLevelAliases.Contains(filterConfig.SourceContext)) {
                continue;
            }

            logFilters.Add(new SyratorLogFilter {
                SourceContext = filterConfig.SourceContext,
                OverridenLevel = filterConfig.OverriddenLevel.ToLogEventLevel()
            });
        }
        // Returns an empty array, not null, when no filters remain.
        return logFilters.ToArray();
    }
}
