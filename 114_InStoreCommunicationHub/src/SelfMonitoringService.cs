using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace InStore.CommunicationHub
{
    internal class SelfMonitoringService : BackgroundService
    {
        private const int HealthCheckIntervalInMs = 5000;
        private const string ServiceName = "Self-Monitoring Service";

        private readonly ILogger<SelfMonitoringService> _logger;

        public SelfMonitoringService(ILogger<SelfMonitoringService> logger)
        {
            _logger = logger ?? throw new System.ArgumentNullException(nameof(ILogger));
        }

        /// <summary>Start the self-monitoring service for Instore API. it ensures the stability and predictability of the service.</summary>
        public override Task StartAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("{ServiceName} is starting", ServiceName);

            return base.StartAsync(cancellationToken);
        }

        /// <summary>Stop the self-monitoring service for Instore API.</summary>
        public override Task StopAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("{ServiceName} is stopping", ServiceName);

            return base.StopAsync(cancellationToken);
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Logs as soon as stopping is requested, before the loop below observes the
            // cancellation.
            stoppingToken.Register(() =>
            {
                _logger.LogInformation("Stopping {ServiceName}", ServiceName);
            });

            while (!stoppingToken.IsCancellationRequested)
            {
                // LogDebug is used in order to avoid unnecessary log entries in the log file
                _logger.LogDebug("{ServiceName} health check", ServiceName);

                // Passing the token makes the delay end with OperationCanceledException when
                // stopping. The loop therefore usually ends that way instead of through the while
                // condition, and BackgroundService treats that exception as a normal stop.
                await Task.Delay(HealthCheckIntervalInMs, stoppingToken);
            }

            _logger.LogInformation("{ServiceName} has stopped.", ServiceName);
        }
    }
}
