using System;

using Serilog.Core;

namespace Syrator.Extensions.Logging
{
    /// <summary>
    /// Holds the Serilog logger registered with the service provider and disposes it, flushing its
    /// sinks, when the provider is disposed.
    /// </summary>
    public class LoggerLifetimeManager : IDisposable
    {
        private readonly Logger _logger;

        public LoggerLifetimeManager(Logger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Dispose() => _logger.Dispose();
    }
}
