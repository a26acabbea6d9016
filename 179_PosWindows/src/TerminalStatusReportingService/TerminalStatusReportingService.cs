/*
 * Reports terminal statuses to the server on a self-rescheduling timer. Start arms a one-shot
 * timer; each tick reads the current status details and sends each status through the client
 * interface inside the connection manager. Whatever happens, the tick then arms the timer again
 * for about five minutes, plus or minus up to 150 seconds of jitter. Exceptions thrown while
 * reading or sending are logged and do not stop later reports. Stop sets both the due time and the
 * period of the timer to infinite.
 */
using Microsoft.Extensions.Logging;
using Pos.Windows.Connectivity;
using Pos.Windows.Service;
using System;
using System.Threading;

namespace Pos.Windows.TerminalStatusReportingService
{
    public class TerminalStatusReportingService : ITerminalStatusReportingService
    {
        private readonly IClientInterface _clientInterface;
        private readonly ITerminalStatusService _terminalStatusService;
        private readonly IConnectionManager _connectionManager;
        private readonly ILogger<TerminalStatusReportingService> _logger;

        private const int _reportIntervalSeconds = 300;
        private const int _reportJitterSeconds = 150;
        private readonly Timer _timer;
        private readonly TimeSpan _runOnceFlag;
        private readonly Random _random;

        public TerminalStatusReportingService(IClientInterface clientInterface,
                                            ITerminalStatusService terminalStatusService,
                                            IConnectionManager connectionManager,
                                            ILogger<TerminalStatusReportingService> logger)
        {
             _clientInterface = clientInterface;
            _terminalStatusService = terminalStatusService;
            _connectionManager = connectionManager;
            _logger = logger;
            // The timer starts unarmed; nothing is reported until Start.
            _timer = new Timer(OnTimerTick);
            // A period of -1 ms disables repeating, so each Change arms exactly one tick.
            _runOnceFlag = new TimeSpan(0, 0, 0, 0, -1);
            _random = new Random();
        }

        public void OnTimerTick(object state)
        {
            try
            {
                var statuses = _terminalStatusService.GetStatusDetails();
                foreach (var status in statuses)
                {
                    // Each status is sent in its own call, so one status can fail while the others
                    // are still sent.
                    _connectionManager.SafeExecute(() =>
                    {
                        _clientInterface.UpdateTerminalStatus(status.Status);
                    });
                }
                
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error updating terminal status");
            }
            finally
            {
                // Rearming in finally keeps reporting going after a failed tick.
                ResetTimer();
            }
        }

        private void ResetTimer()
        {
            // Next(-150, 150) gives -150 to 149, so the delay is between 150 and 449 seconds.
            var next = TimeSpan.FromSeconds(_reportIntervalSeconds 
                                                + _random.Next(-1 * _reportJitterSeconds, _reportJitterSeconds));
            _logger.LogDebug("Next Terminal Status report is scheduled after {Seconds} seconds.", (int)next.TotalSeconds);
            _timer?.Change(next, _runOnceFlag);
        }

        public void Start() => ResetTimer();
        public void Stop() => _timer?.Change(Timeout.Infinite, Timeout.Infinite);

    }
}
