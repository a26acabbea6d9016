// Stand-in for the Serilog.Sinks.RollingFileAlternate package (not served): size-rolled log files
// in a folder, named after a prefix: <prefix>-<yyyyMMdd>-<nnnnn>.log, the sequence rising past the
// size limit, a new day starting at 00001, the oldest deleted past the count.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
        private readonly string _logDirectory;
        private readonly ITextFormatter _formatter;
        private readonly long _fileSizeLimitBytes;
        private readonly int _retainedFileCountLimit;
        private readonly string _logFilePrefix;
        private readonly Regex _fileName;
        private readonly object _sync = new object();
        private StreamWriter _writer;
        private string _date;

        /// <param name="retainedFileCountLimit">0 keeps every file.</param>
        public AlternateRollingFileSink(string logDirectory, ITextFormatter formatter, long fileSizeLimitBytes,
            int retainedFileCountLimit, string logFilePrefix = "")
        {
            _logDirectory = logDirectory;
            _formatter = formatter;
            _fileSizeLimitBytes = fileSizeLimitBytes;
            _retainedFileCountLimit = retainedFileCountLimit;
            _logFilePrefix = logFilePrefix;
            _fileName = new Regex("^" + Regex.Escape(logFilePrefix) + @"-(\d{8})-(\d{5})\.log$");
        }

        public void Emit(LogEvent logEvent)
        {
            lock (_sync)
            {
                var date = logEvent.Timestamp.ToString("yyyyMMdd");
                if (_writer == null || date != _date || _writer.BaseStream.Length >= _fileSizeLimitBytes)
                {
                    Open(date);
                }

                _formatter.Format(logEvent, _writer);
                _writer.Flush();
            }
        }

        // The day's last file while it is under the limit, else the next in sequence.
        private void Open(string date)
        {
            _writer?.Dispose();
            Directory.CreateDirectory(_logDirectory);
            var last = Files().LastOrDefault(f => _fileName.Match(Path.GetFileName(f)).Groups[1].Value == date);
            var sequence = last == null ? 1 : int.Parse(_fileName.Match(Path.GetFileName(last)).Groups[2].Value) + (new FileInfo(last).Length < _fileSizeLimitBytes ? 0 : 1);
            var path = Path.Combine(_logDirectory, $"{_logFilePrefix}-{date}-{sequence:00000}.log");
            _writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read), new UTF8Encoding(false));
            _date = date;
            var files = Files();
            foreach (var old in files.Take(_retainedFileCountLimit > 0 ? files.Length - _retainedFileCountLimit : 0))
            {
                File.Delete(old);
            }
        }

        private string[] Files() => Directory.GetFiles(_logDirectory).Where(f => _fileName.IsMatch(Path.GetFileName(f))).OrderBy(f => f, StringComparer.Ordinal).ToArray();

        public void Dispose()
        {
            lock (_sync)
            {
                _writer?.Dispose();
            }
        }
    }
}
