/*
 * A Serilog sink that renders each event with the given formatter and passes the text to the error
 * reporting service, which it looks up afresh for every event.
 */
using System;
using System.IO;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Pos.Windows.Logging
{
    public class RemoteErrorReportingSink : ILogEventSink
    {
        private readonly Func<IErrorReportingService> _errorReportingServiceProvider;
        private readonly ITextFormatter _formatter;

        public RemoteErrorReportingSink(Func<IErrorReportingService> errorReportingServiceProvider, ITextFormatter formatter)
        {
            _errorReportingServiceProvider = errorReportingServiceProvider ?? throw new ArgumentNullException(nameof(errorReportingServiceProvider));
            _formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
        }

        public void Emit(LogEvent logEvent)
        {
            var errorReportingService = _errorReportingServiceProvider.Invoke();
            if (errorReportingService == null)
            {
                throw new ArgumentException($"Error invoking {nameof(_errorReportingServiceProvider)}");
            }

            using (var writer = new StringWriter())
            {
                _formatter.Format(logEvent, writer);
                // The text is copied into a string before the call, so disposing the writer does
                // not affect the report that is still running.
                errorReportingService.ReportCriticalErrorAsync(writer.ToString()); //Fire and forget.
            }
        }
    }
}
