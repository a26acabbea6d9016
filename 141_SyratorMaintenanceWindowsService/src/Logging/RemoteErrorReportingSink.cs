/*
 * Serilog sink that formats each log event as text and passes it to an error reporting service
 * obtained from a provider delegate.
 */
using System;
using System.IO;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Syrator.Maintenance.WindowsService.Logging
{
    public class RemoteErrorReportingSink : ILogEventSink
    {
        private readonly Func<IErrorReportingService> _errorReportingServiceProvider;
        private readonly ITextFormatter _formatter;

        public RemoteErrorReportingSink(Func<IErrorReportingService> errorReportingServiceProvider, ITextFormatter formatter)
        {
            // Both dependencies are required, so null arguments fail at construction instead of on
            // the first event.
            _errorReportingServiceProvider = errorReportingServiceProvider ?? throw new ArgumentNullException("errorReportingServiceProvider");
            _formatter = formatter ?? throw new ArgumentNullException("formatter");
        }

        public void Emit(LogEvent logEvent)
        {
            try
            {
                // The provider is called again for every event, and a null result is turned into
                // an exception.
                var errorReportingService = _errorReportingServiceProvider();
                if ( errorReportingService == null )
                {
                    throw new ArgumentException("Error invoking _errorReportingServiceProvider");
                }

                using ( var buffer = new StringWriter() )
                {
                    _formatter.Format(logEvent, buffer);
                    errorReportingService.ReportCriticalErrorAsync(buffer.ToString());
                }
            }
            catch(Exception ex)
            {
                // Any failure is written to the console and then rethrown to Serilog.
                Console.WriteLine(ex);
                throw;
            }
        }
    }
}
