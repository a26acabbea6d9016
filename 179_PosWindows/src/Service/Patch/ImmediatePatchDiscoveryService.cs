/*
 * Polls for an immediate patch file through the availability-check service; when one appears, it
 * clears the acknowledgement file, sends a patch-install message and waits up to a minute for a
 * new acknowledgement before shutting the application down. The timer is one-shot, and each tick
 * schedules the next only when it finishes. Start must be called before any check runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service.Patch
{
    public class ImmediatePatchDiscoveryService : IImmediatePatchDiscoveryService
    {
        private readonly ILogger _logger;

        private const int _timerIntervalSeconds = 30;
        private readonly Timer _timer;
        /// <summary>
        /// Holds -1 ms, the value of Timeout.Infinite; passed as the period, it disables periodic
        /// firing, so each Change schedules a single tick.
        /// </summary>
        private readonly TimeSpan _runOnceFlag;

        private readonly IPatchAvailabilityCheckService _patchAvailabilityCheckService;
        private readonly IApplicationUtility _applicationUtility;

        public ImmediatePatchDiscoveryService(
            IPatchAvailabilityCheckService patchAvailabilityCheckService,
            IApplicationUtility applicationUtility,
            ILogger<ImmediatePatchDiscoveryService> logger)
        {
            _logger = logger;
            // A timer built with only a callback stays unarmed until Change is called.
            _timer = new Timer(OnTimerTick);
            _runOnceFlag = new TimeSpan(0, 0, 0, 0, Timeout.Infinite);
            _patchAvailabilityCheckService = patchAvailabilityCheckService;
            _applicationUtility = applicationUtility;
        }

        public void OnTimerTick(object state)
        {
            try
            {
                _logger.LogDebug("Checking for Immediate Patch.");

                if (_patchAvailabilityCheckService.ImmediatePatchFileExists())
                {
                    // The old acknowledgement is removed before sending, so a leftover file cannot
                    // be taken as the reply; if removal fails, patching is dropped for this tick.
                    bool removeAckFileResult = _patchAvailabilityCheckService.RemoveImmediatePatchAckFile();
                    if (!removeAckFileResult)
                    {
                        _logger.LogWarning($"ACK file can't be removed, quit Immediate Patching.");
                        return;
                    }

                    _patchAvailabilityCheckService.TrySendPatchInstallMessage();
                    _logger.LogInformation("Patch Install Messsage sent, waiting for ACK file from BMS.");

                    // Twelve checks 5 seconds apart give about 60 seconds for the acknowledgement,
                    // blocking this timer thread meanwhile.
                    for (int i = 0; i < 12; i++)
                    {
                        Thread.Sleep(5 * 1000);

                        if (_patchAvailabilityCheckService.ImmediatePatchAckFileExists())
                        {
                            _logger.LogInformation($"ACK file found, terminating terminal.");
                            _applicationUtility.ShutdownApplication();
                            return;
                        }
                    }

                    _logger.LogError($"ACK file not found.");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error checking immediate patch");
            }
            finally
            {
                // Runs after early returns and exceptions too, so polling resumes 30 seconds after
                // every check.
                ResetTimer();
            }
        }

        private void ResetTimer()
        {
            var dueTime = TimeSpan.FromSeconds(_timerIntervalSeconds);
            _timer?.Change(dueTime, _runOnceFlag);
        }

        public void Start()
        {
            ResetTimer();
        }

        public void Stop()
        {
            _timer?.Change(Timeout.Infinite, Timeout.Infinite);
        }
    }
}
