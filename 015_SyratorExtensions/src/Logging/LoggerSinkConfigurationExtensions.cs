/*
 * Attaches a size-based rolling file sink that writes with the given formatter into a directory
 * under a file prefix and keeps a limited number of files.
 */
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Sinks.RollingFileAlternate.Sinks.SizeRollingFileSink;

namespace Syrator.Extensions.Logging
{
    public static class LoggerSinkConfigurationExtensions
    {
         public static LoggerConfiguration RollingFileAlternate(this LoggerSinkConfiguration sinkConfiguration,
            ITextFormatter formatter,
            string logDirectory,
            string logFilePrefix,
            LogEventLevel minimumLogLevel,
            long fileSizeLimitBytes,
            int retainedFileCountLimit)
        {
            // A retainedFileCountLimit of 0 turns retention off, as SyratorLoggingOptions describes.
            var sizeRollingFileSink = new AlternateRollingFileSink(logDirectory, formatter, fileSizeLimitBytes,
                retainedFileCountLimit, logFilePrefix: logFilePrefix);
            // The level restricts only this sink; the logger-wide minimum still applies first.
            return sinkConfiguration.Sink(sizeRollingFileSink, minimumLogLevel);
        }
    }
}
