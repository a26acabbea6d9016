/*
 * Wraps an ILogger so each message gets the Prefix and a trailing newline. Errors read "<prefix>
 * error - <message>" and the other levels "<prefix> - <message>". A null logger turns every call
 * into a no-op. Prefix stays settable, and a change applies to later messages.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Pos.Loyalty.Core
{
    public class LoggerBase : ILoggerBase
    {
        private readonly ILogger _log;
        public string Prefix { get; set; }

        public LoggerBase(ILogger logger, string prefix)
        {
            _log = logger;
            Prefix = prefix;
        }

        public void LogDebug(string message, Exception ex = null)
        {
            var localString = Prefix + " - " + message + Environment.NewLine;
            _log?.LogDebug(ex, localString);
        }

        public void LogError(string message, Exception ex = null)
        {
            var localString = Prefix + " error - " + message + Environment.NewLine;
            _log?.LogError(ex, localString);
        }

        public void LogInformation(string message, Exception ex = null)
        {
            var localString = Prefix + " - " + message + Environment.NewLine;
            _log?.LogInformation(ex, localString);
        }
    }
}
