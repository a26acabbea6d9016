// Stand-in for the Serilog.Sinks.RollingFileAlternate package (not served): log files in a folder,
// named by a prefix, rolled over at a size limit, the oldest deleted past a count. The writing and
// rolling are handed on to Serilog.Sinks.File.
using System;
using System.IO;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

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
                .WriteTo.File(formatter, Path.Combine(logDirectory, logFilePrefix + ".log"),
                    fileSizeLimitBytes: fileSizeLimitBytes,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: retainedFileCountLimit > 0 ? retainedFileCountLimit : (int?)null,
                    shared: true)
                .CreateLogger();
        }

        public void Emit(LogEvent logEvent) => _fileLogger.Write(logEvent);

        public void Dispose() => _fileLogger.Dispose();
    }
}
