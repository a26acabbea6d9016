using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Serilog.Core;
using Serilog.Events;

namespace Syrator.Extensions.Logging
{
    public class SyratorLoggingOptionsLogEventFilter : ILogEventFilter
    {
        public const string DefaultLogFilteringSectionName = "LogLevel";

        public const string SourceContextKey = "SourceContext";

        /// <summary>
        /// Keys that name providers or "Default" in the LogLevel section; they are never turned
        /// into source filters.
        /// </summary>
        public static readonly string[] IgnoredLogLevelAliases = new[] { "Console", "Debug", "EventLog", "AzureAppServices", "TraceSource", "EventSource", "Default" };

        private readonly SyratorLogFilter[] _logFilters;

        /// <summary>
        /// A null options object or null LogFilters means no filtering, so IsEnabled always returns
        /// true.
        /// </summary>
        public SyratorLoggingOptionsLogEventFilter(SyratorLoggingOptions options)
        {
            _logFilters = options?.LogFilters ?? new SyratorLogFilter[] { };
        }

        public bool IsEnabled(LogEvent logEvent)
        {
            // Probably don't have to check the filter count before TryGetValue, but hey, why not.
            if (_logFilters.Length > 0 && logEvent.Properties.TryGetValue(SourceContextKey, out LogEventPropertyValue sourceContextPropertyValue))
            {
                // The property renders with quotes around it, so they are removed before the
                // prefix match against plain names.
                var sourceContext = sourceContextPropertyValue.ToString().Replace("\"", "");

                // Though more performant techniques could be used to handle this logic, most optimisations would not matter against slow I/O speeds.
                IEnumerable<SyratorLogFilter> logFilters = _logFilters
                    .Where(x => sourceContext.StartsWith(x.SourceContext));

                // Take only the longest, most specific filter.
                SyratorLogFilter logFilter = null;

                foreach (SyratorLogFilter filter in logFilters)
                {
                    // Uses >= so that, of two matches with equal length, the one later in the
                    // array wins. Example: for source "A.B.C", filter "A.B" wins over "A".
                    if (logFilter == null || filter.SourceContext.Length >= logFilter.SourceContext.Length)
                    {
                        logFilter = filter;
                    }
                }

                if (logFilter != null)
                {
                    // A matching filter can only block entries; it can't let through anything
                    // under the logger's overall minimum level.
                    return (logEvent.Level >= logFilter.OverridenLevel);
                }
            }

            // Entries with no source or no matching filter pass through.
            return true;
        }

        public static SyratorLogFilter[] ParseLogFilters(IConfigurationSection loggingConfigurationSection, LogLevel minimumLogLevel)
        {
            var logFilters = new List<SyratorLogFilter>();

            IConfigurationSection logLevelSection = loggingConfigurationSection.GetSection(DefaultLogFilteringSectionName);

            // A missing section gives an empty array, not null.
            if (logLevelSection.Exists())
            {
                foreach (IConfigurationSection logLevelInfo in logLevelSection.GetChildren())
                {
                    // Have to ignore these, or '_inner._minLevel = filter.MinLevel' in ForContext will blow everything up.
                    // Folks should really be using MinimumLogLevel to set the minimum level imo.
                    if (!IgnoredLogLevelAliases.Contains(logLevelInfo.Key))
                    {
                        // If no value assigned, then should use base Minumum level
                        if (!Enum.TryParse(logLevelInfo.Value, out LogLevel logLevel))
                        {
                            // Example: a value of "" or "Verbose" does not parse as a LogLevel, so
                            // the entry uses MinimumLogLevel.
                            logLevel = minimumLogLevel;
                        }

                        logFilters.Add(new SyratorLogFilter
                        {
                            SourceContext = logLevelInfo.Key,
                            OverridenLevel = logLevel.ToLogEventLevel()
                        });
                    }
                }
            }

            return logFilters.ToArray();
        }
    }
}
