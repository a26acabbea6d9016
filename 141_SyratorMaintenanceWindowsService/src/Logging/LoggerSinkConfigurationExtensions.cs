using System;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Serilog;
using Serilog.Configuration;
using Serilog.Formatting;

namespace Syrator.Maintenance.WindowsService.Logging
{
    /// <summary>
    /// Adds Serilog sinks that forward formatted events to the remote error reporting service.
    /// </summary>
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// Routes logs at or above the given level to the remote error reporting service. Needs to be added within an
        /// async configuration so that logging is asynchronous
        /// </summary>
        public static LoggerConfiguration RemoteErrorReporting(this LoggerSinkConfiguration sinkConfiguration, Func<IErrorReportingService> errorReportingServiceProvider, ITextFormatter formatter, Serilog.Events.LogEventLevel minimumLogLevel)
        {
            var sink = new RemoteErrorReportingSink(errorReportingServiceProvider, formatter);
            // Serilog drops events below minimumLogLevel before they reach the sink, so Emit only
            // sees the chosen level and above.
            return sinkConfiguration.Sink(sink, minimumLogLevel);
        }
    }
}
