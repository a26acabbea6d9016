/*
 * Turns SyratorLoggingOptions into a Serilog LoggerConfiguration. It sets one logger-wide minimum,
 * adds the per-source filter, and attaches a console sink and two asynchronous size-rolling file
 * sinks, compact JSON and plain text, each at its own level. Last, it enriches events with fixed
 * properties and LogContext values. Both file sinks share a directory and a prefix split from
 * PathAndFileNameBase.
 */
using System;
using System.IO;

using Microsoft.Extensions.Logging;

using Serilog;
using Serilog.Events;
using Serilog.Formatting.Compact;
using Serilog.Sinks.RollingFileAlternate;

namespace Syrator.Extensions.Logging
{
    public class LoggerConfigurationBuilder
    {
        private readonly LoggerConfiguration _loggerConfiguration;

        public LoggerConfigurationBuilder()
            : this(new LoggerConfiguration())
        {
        }

        public LoggerConfigurationBuilder(LoggerConfiguration loggerConfiguration)
        {
            // Wrapping a caller-supplied configuration keeps any sinks or enrichers already set on
            // it; null is rejected here.
            _loggerConfiguration = loggerConfiguration ?? throw new ArgumentNullException(nameof(loggerConfiguration));
        }

        public LoggerConfiguration FromSyratorLoggingOptions(SyratorLoggingOptions options)
        {
            // The logger-wide level gates every sink, so it is the lowest of the base level and
            // the levels of all enabled sinks; otherwise a sink set below the base would never see
            // its extra events.
            LogEventLevel minimumLogEventLevel = GetMinimumLogEventLevel(options);

            // Must apply the minimum level first.
            // https://github.com/serilog/serilog/wiki/Configuration-Basics#overriding-per-sink
            LoggerConfiguration loggerConfiguration = _loggerConfiguration.MinimumLevel.Is(minimumLogEventLevel);

            // Runs for each event before any sink and drops events below a per-source override.
            loggerConfiguration.Filter.With(new SyratorLoggingOptionsLogEventFilter(options));

            if (options.IsConsoleLoggingEnabled)
            {
                LogEventLevel consoleMinimumLogEventLevel = options.ConsoleMinimumLogLevel != null
                    ? options.ConsoleMinimumLogLevel.Value.ToLogEventLevel()
                    : minimumLogEventLevel;

                loggerConfiguration.WriteTo.LiterateConsole(consoleMinimumLogEventLevel);
            }

            string path = null;
            string fileNamePrefix = null;

            if (options.PathAndFileNameBase != null)
            {
                (path, fileNamePrefix) = GetPathAndFileNamePrefix(options.PathAndFileNameBase);

                // For example, "logs/app" on host WEB1 gives the directory "logs" and the prefix
                // "app-WEB1".
                if (options.IncludeMachineNameInFileName)
                {
                    fileNamePrefix = $"{fileNamePrefix}-{Environment.MachineName}";
                }
            }

            if (options.IsJsonLoggingEnabled)
            {
                // A null base leaves the prefix null and throws here; a base ending in a separator
                // yields an empty prefix, which throws only when the machine name is not appended.
                if (string.IsNullOrWhiteSpace(fileNamePrefix))
                {
                    throw new ArgumentException($"{nameof(options.PathAndFileNameBase)} was not specified.");
                }

                LogEventLevel jsonMinimumLogEventLevel = options.JsonMinimumLogLevel != null
                    ? options.JsonMinimumLogLevel.Value.ToLogEventLevel()
                    : minimumLogEventLevel;

                // Async wrapping hands events to a background writer, so buffered events are
                // written out when the logger is disposed.
                loggerConfiguration.WriteTo.Async(i => i.RollingFileAlternate(new RenderedCompactJsonFormatter(), path, fileNamePrefix, jsonMinimumLogEventLevel, options.FileSizeLimitBytes, options.RetainedFileLimitCount));
            }

            if (options.IsPlainTextLoggingEnabled)
            {
                if (string.IsNullOrWhiteSpace(fileNamePrefix))
                {
                    throw new ArgumentException($"{nameof(options.PathAndFileNameBase)} was not specified.");
                }

                LogEventLevel plainTextMinimumLogEventLevel = options.PlainTextMinimumLogLevel != null
                    ? options.PlainTextMinimumLogLevel.Value.ToLogEventLevel()
                    : minimumLogEventLevel;

                // Uses the same directory with a "-text" suffix on the prefix, such as
                // "app-WEB1-text", so these files stay apart from the JSON ones.
                loggerConfiguration.WriteTo.Async(i => i.RollingFileAlternate(path,
                    $"{fileNamePrefix}-text",
                    plainTextMinimumLogEventLevel,
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}",
                    null,
                    options.FileSizeLimitBytes,
                    options.RetainedFileLimitCount));
            }

            // A null dictionary makes the comparison false, so both null and empty skip
            // enrichment.
            if (options.AdditionalProperties?.Count > 0)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, object> kvp in options.AdditionalProperties)
                {
                    loggerConfiguration.Enrich.WithProperty(kvp.Key, kvp.Value, true);
                }
            }

            // Pulls in properties pushed to LogContext, including those pushed by
            // GlobalLoggerScope.
            loggerConfiguration.Enrich.FromLogContext();

            return loggerConfiguration;
        }

        /// <summary>
        /// Example: base Information, console Debug and JSON Warning give Debug, and the JSON sink
        /// still filters at Warning through its own level. A disabled sink's level is ignored even
        /// if it is lower.
        /// </summary>
        private static LogEventLevel GetMinimumLogEventLevel(SyratorLoggingOptions options)
        {
            LogLevel minimumLogEventLevel = options.MinimumLogLevel;

            // The lifted comparison is false when the nullable is null, so an unset level never
            // lowers the result.
            if (options.IsConsoleLoggingEnabled && options.ConsoleMinimumLogLevel is var consoleMinimumLogEventLevel
                && consoleMinimumLogEventLevel < minimumLogEventLevel && consoleMinimumLogEventLevel != null)
            {
                minimumLogEventLevel = options.ConsoleMinimumLogLevel.Value;
            }

            if (options.IsJsonLoggingEnabled && options.JsonMinimumLogLevel is var jsonMinimumLogEventLevel
                && jsonMinimumLogEventLevel < minimumLogEventLevel && jsonMinimumLogEventLevel != null)
            {
                minimumLogEventLevel = options.JsonMinimumLogLevel.Value;
            }

            if (options.IsPlainTextLoggingEnabled && options.PlainTextMinimumLogLevel is var plainTextMinimumLogEventLevel
                && plainTextMinimumLogEventLevel < minimumLogEventLevel && plainTextMinimumLogEventLevel != null)
            {
                minimumLogEventLevel = options.PlainTextMinimumLogLevel.Value;
            }

            return minimumLogEventLevel.ToLogEventLevel();
        }

        /// <summary>
        /// Splits at the last directory separator; with none, the whole value becomes the prefix
        /// and the directory is ".".
        /// </summary>
        private static (string Path, string FileNamePrefix) GetPathAndFileNamePrefix(string pathAndFileNameBase)
        {
            int directorySeparatorCharIndex = pathAndFileNameBase.LastIndexOf(Path.DirectorySeparatorChar);

            if (directorySeparatorCharIndex == -1)
            {
                // The alternate separator is searched only when the primary one is absent, so on
                // Windows "logs/app" still splits into "logs" and "app".
                directorySeparatorCharIndex = pathAndFileNameBase.LastIndexOf(Path.AltDirectorySeparatorChar);
            }

            if (directorySeparatorCharIndex == -1)
            {
                return (".", pathAndFileNameBase);
            }

            string path = pathAndFileNameBase.Substring(0, directorySeparatorCharIndex);
            string fileNamePrefix = pathAndFileNameBase.Substring(directorySeparatorCharIndex + 1);

            return (path, fileNamePrefix);
        }
    }
}
