using System;

namespace Syrator.Extensions.Logging
{
    /// <summary>
    /// A singleton that holds the Serilog logger, so the service provider that creates it keeps the logger
    /// alive and disposes (flushes) it when the provider is disposed.
    /// </summary>
    public class LoggerLifetimeManager
    {
        private readonly Serilog.Core.Logger _logger;

        public LoggerLifetimeManager(Serilog.Core.Logger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
    }
}
