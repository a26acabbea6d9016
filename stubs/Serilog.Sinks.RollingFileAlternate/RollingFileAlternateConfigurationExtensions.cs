// Stand-in for the Serilog.Sinks.RollingFileAlternate package (not served): the WriteTo extension
// that writes plain text with an output template through AlternateRollingFileSink.
using System;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.RollingFileAlternate.Sinks.SizeRollingFileSink;

namespace Serilog.Sinks.RollingFileAlternate
{
    public static class RollingFileAlternateConfigurationExtensions
    {
        public static LoggerConfiguration RollingFileAlternate(this LoggerSinkConfiguration configuration,
            string logDirectory, string logFilePrefix, LogEventLevel minimumLevel, string outputTemplate,
            IFormatProvider formatProvider, long fileSizeLimitBytes, int retainedFileCountLimit)
            => configuration.Sink(new AlternateRollingFileSink(logDirectory, new MessageTemplateTextFormatter(outputTemplate, formatProvider),
                fileSizeLimitBytes, retainedFileCountLimit, logFilePrefix), minimumLevel);
    }
}
