// Stand-in for the Serilog.Sinks.RollingFileAlternate package (not served): size-rolled log files
// in a folder, named after a prefix. The writing and rolling are handed on to Serilog.Sinks.File
// (files <prefix>-<date>.log, a new one past the size limit, the oldest deleted past the count).
using System;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;
using Serilog.Sinks.RollingFileAlternate.Sinks.SizeRollingFileSink;

namespace Serilog.Sinks.RollingFileAlternate
{
    public static class RollingFileAlternateLoggerConfigurationExtensions
    {
        public static LoggerConfiguration RollingFileAlternate(this LoggerSinkConfiguration configuration,
            string logDirectory,
            string logFilePrefix,
            LogEventLevel minimumLevel,
            string outputTemplate,
            IFormatProvider formatProvider,
            long fileSizeLimitBytes,
            int retainedFileCountLimit)
        {
            var formatter = new MessageTemplateTextFormatter(outputTemplate, formatProvider);
            return configuration.Sink(new AlternateRollingFileSink(logDirectory, formatter, fileSizeLimitBytes, retainedFileCountLimit, logFilePrefix: logFilePrefix), minimumLevel);
        }
    }
}

namespace Serilog.Sinks.RollingFileAlternate.Sinks.SizeRollingFileSink
{
    public class AlternateRollingFileSink : ILogEventSink, IDisposable
    {
        private readonly Logger _fileLogger;

        /// <param name="retainedFileCountLimit">0 keeps every file.</param>
        public AlternateRollingFileSink(string logDirectory, ITextFormatter formatter, long fileSizeLimitBytes,
            int retainedFileCountLimit, string logFilePrefix = "")
        {
            _fileLogger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .WriteTo.File(formatter, Path.Combine(logDirectory, logFilePrefix + "-.log"),
                    fileSizeLimitBytes: fileSizeLimitBytes,
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: retainedFileCountLimit > 0 ? retainedFileCountLimit : (int?)null)
                .CreateLogger();
        }

        public void Emit(LogEvent logEvent)
        {
            _fileLogger.Write(logEvent);
        }

        public void Dispose()
        {
            _fileLogger.Dispose();
        }
    }
}
