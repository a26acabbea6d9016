/*
 * Keeps the error reporting monitor in step with the heartbeat. A background loop checks the
 * heartbeat's health once per interval, starts the error reporting monitor when the heartbeat is
 * healthy and stops it when it is not. Start launches the loop on the thread pool with a new
 * cancellation source. Stop sets the stop flag, cancels the pending delay and stops the error
 * reporting monitor itself. The stop flag starts true, so a second Start or Stop in a row does
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Microsoft.Extensions.Logging;
using Pos.Windows.Service;

namespace Pos.Windows.IsfsConnectivityStatusService
{
    public class IsfsConnectivityStatusMonitor : IIsfsConnectivityStatusMonitor
    {
        private readonly IErrorReportingMonitor _errorReportingMonitor;
        private readonly IHeartbeatService _heartbeatService;
        private readonly ILogger<IsfsConnectivityStatusMonitor> _logger;
        private readonly TimeSpan _monitoringInterval;

        private bool _stopRequested;
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        public IsfsConnectivityStatusMonitor(IErrorReportingMonitor errorReportingMonitor, IHeartbeatService heartbeatService, int heartbeatIntervalMilliseconds,
            ILogger<IsfsConnectivityStatusMonitor> logger)
        {
            _errorReportingMonitor = errorReportingMonitor ?? throw new ArgumentNullException(nameof(errorReportingMonitor));
            _heartbeatService = heartbeatService ?? throw new ArgumentNullException(nameof(heartbeatService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            if (heartbeatIntervalMilliseconds <= 0)
            {
                throw new ArgumentException(nameof(heartbeatIntervalMilliseconds));
            }

            _monitoringInterval = TimeSpan.FromMilliseconds(heartbeatIntervalMilliseconds);
            // The monitor starts in the stopped state so that the first Start call goes ahead.
            _stopRequested = true;
        }

        public void Start()
        {
            if (!_stopRequested)
            {
                return;
            }

            _logger.LogDebug("Start requested");
            _stopRequested = false;
            _cancellationTokenSource = new System.Threading.CancellationTokenSource();
            // The task is not awaited. Cancelling the token makes Task.Delay throw, so the loop
            // ends through that exception rather than through the while check.
            Task.Run(async () => await StartInternal(_cancellationTokenSource.Token).ConfigureAwait(false));
        }

        private async Task StartInternal(System.Threading.CancellationToken token)
        {
            while (!_stopRequested && !token.IsCancellationRequested)
            {
                // Something is called only when health and running state disagree; when they
                // already match, this round does nothing.
                if (_heartbeatService.IsHealthy && !_errorReportingMonitor.IsRunning)
                {
                    _logger.LogInformation("ISFS is online and ErrorReportingMonitor is not running. Starting ErrorReportingMonitor.");
                    _errorReportingMonitor.Start();
                }
                else if (!_heartbeatService.IsHealthy && _errorReportingMonitor.IsRunning)
                {
                    _logger.LogInformation("ISFS is offline and ErrorReportingMonitor is running. Stopping ErrorReportingMonitor.");
                    _errorReportingMonitor.Stop();
                }
                await Task.Delay(_monitoringInterval, token).ConfigureAwait(false);
            }
        }

        public void Stop()
        {
            if (!_stopRequested)
            {
                _logger.LogDebug("Stop requested");
                _stopRequested = true;
                _cancellationTokenSource.Cancel();
                _errorReportingMonitor.Stop();
            }
        }
    }
}
