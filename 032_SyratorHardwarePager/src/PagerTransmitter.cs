/*
 * Base for the transmitters, holding the settings and a required logger; its helpers prefix
 * messages with "Paging - ", except the overload taking a separate message.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Pager
{
    public class PagerTransmitter
    {
        protected ILogger Log { get; }

        protected PagerSettings PagerSettings { get; }

        public PagerTransmitter(PagerSettings pagerSettings, ILogger logger)
        {
            // A null logger throws here; null settings are accepted and fail only when a
            // transmitter reads them.
            Log = logger ?? throw new ArgumentNullException(nameof(logger));

            PagerSettings = pagerSettings;
        }

        protected void LogDiagnostic(string message)
        {
            Log.LogDebug($"Paging - {message}");
        }

        protected void LogError(string message)
        {
            Log.LogError($"Paging - {message}");
        }

        protected void LogError(Exception exception)
        {
            Log.LogError(exception, $"Paging - {exception.Message}");
        }

        protected void LogError(Exception exception, string message)
        {
            Log.LogError(exception, message);
        }
    }
}
