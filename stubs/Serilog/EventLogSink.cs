// Stand-in for the Serilog.Sinks.EventLog package (not served): writes each event as an entry of
// the Windows event log through System.Diagnostics.EventLog (under Mono, MONO_EVENTLOG_TYPE picks
// where the entries go).
using System;
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class EventLogLoggerConfigurationExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration,
            string source,
            string logName = null,
            string outputTemplate = "{Message}{NewLine}{Exception}",
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
        {
            // The template is always formatted with no format provider, so values follow the
            // current culture; the package's extension also takes a format provider and a machine
            // name, which this stub has no parameters for.
            var formatter = new MessageTemplateTextFormatter(outputTemplate, null);
            return loggerConfiguration.Sink(new EventLogSink(source, logName ?? "Application", formatter), restrictedToMinimumLevel);
        }

        private class EventLogSink : ILogEventSink
        {
            private readonly MessageTemplateTextFormatter _formatter;
            private readonly string _logName;
            private readonly string _source;

            public EventLogSink(string source, string logName, MessageTemplateTextFormatter formatter)
            {
                _source = source;
                _logName = logName;
                _formatter = formatter;
            }

            public void Emit(LogEvent logEvent)
            {
                if (!System.Diagnostics.EventLog.SourceExists(_source))
                    System.Diagnostics.EventLog.CreateEventSource(_source, _logName);

                var text = new StringWriter();
                _formatter.Format(logEvent, text);
                System.Diagnostics.EventLog.WriteEntry(_source, text.ToString(), GetEntryType(logEvent.Level));
            }

            private static EventLogEntryType GetEntryType(LogEventLevel level)
            {
                switch (level)
                {
                    case LogEventLevel.Error:
                    case LogEventLevel.Fatal:
                        return EventLogEntryType.Error;
                    case LogEventLevel.Warning:
                        return EventLogEntryType.Warning;
                    default:
                        return EventLogEntryType.Information;
                }
            }
        }
    }
}
