/*
 * Adds a Serilog WriteTo extension that wraps the error reporting service provider and a formatter
 * in a RemoteErrorReportingSink, and registers it so that only events at or above the given level
 * reach it.
 */
using System;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting;

namespace Pos.Windows.Logging
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration RemoteErrorReporting(this LoggerSinkConfiguration sinkConfiguration, Func<IErrorReportingService> errorReportingServiceProvider,
            ITextFormatter formatter, LogEventLevel minimumLogLevel)
        {
            var sink = new RemoteErrorReportingSink(errorReportingServiceProvider, formatter);
            return sinkConfiguration.Sink(sink, minimumLogLevel);
        }
    }
}
