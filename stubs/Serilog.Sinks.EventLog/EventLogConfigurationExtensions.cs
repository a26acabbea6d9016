// Stand-in for the Serilog.Sinks.EventLog package (not served): WriteTo.EventLog writes each event,
// rendered with the output template, to the Windows event log through System.Diagnostics.EventLog
// (under Mono, MONO_EVENTLOG_TYPE chooses where the entries go).
using System;
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class EventLogConfigurationExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
            string logName = null, string machineName = ".", bool manageEventSource = false,
            string outputTemplate = "{Message}{NewLine}{Exception}", IFormatProvider formatProvider = null,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose)
            => loggerConfiguration.Sink(new EventLogSink(source, logName ?? "Application", new MessageTemplateTextFormatter(outputTemplate, formatProvider)), restrictedToMinimumLevel);

        private sealed class EventLogSink : ILogEventSink
        {
            private readonly string _source;
            private readonly string _logName;
            private readonly ITextFormatter _formatter;

            public EventLogSink(string source, string logName, ITextFormatter formatter)
            {
                _source = source;
                _logName = logName;
                _formatter = formatter;
            }

            public void Emit(LogEvent logEvent)
            {
                var writer = new StringWriter();
                _formatter.Format(logEvent, writer);
                var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                    : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning
                    : EventLogEntryType.Information;

                if (!System.Diagnostics.EventLog.SourceExists(_source))
                {
                    System.Diagnostics.EventLog.CreateEventSource(_source, _logName);
                }

                System.Diagnostics.EventLog.WriteEntry(_source, writer.ToString(), type);
            }
        }
    }
}
