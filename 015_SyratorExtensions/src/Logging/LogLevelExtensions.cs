/*
 * Converts Microsoft.Extensions.Logging levels to the Serilog levels used for the logger minimum,
 * the per-sink minimums and the per-source filters.
 */
using System;

using Serilog.Events;

namespace Syrator.Extensions.Logging
{
    public static class LogLevelExtensions
    {
        public static LogEventLevel ToLogEventLevel(this Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            switch (logLevel)
            {
                // Serilog has no Critical level, so its most severe level, Fatal, is used.
                case Microsoft.Extensions.Logging.LogLevel.Critical:
                    return LogEventLevel.Fatal;

                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    return LogEventLevel.Debug;

                case Microsoft.Extensions.Logging.LogLevel.Error:
                    return LogEventLevel.Error;

                case Microsoft.Extensions.Logging.LogLevel.Information:
                    return LogEventLevel.Information;

                case Microsoft.Extensions.Logging.LogLevel.None:
                    return LogEventLevel.Error;

                // Trace is the most verbose level on both sides.
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                    return LogEventLevel.Verbose;

                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    return LogEventLevel.Warning;

                // Any value outside the named levels, such as an integer cast to LogLevel, throws
                // rather than being mapped to a level.
                default:
                    throw new NotSupportedException(logLevel.ToString());
            }
        }
    }
}
