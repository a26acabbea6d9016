/*
 * Schedules all registered refreshers in one loop run by StartStopManager. Start and Stop simply
 * pass through to that manager. Each pass calls only the refreshers that are due, one after
 * another, and records each one's next due time. The loop then waits one second before the next
 * pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Runs every refresher in one background loop: each is due again after its refresh interval,
    /// or after its error delay when it failed.
    /// </summary>
    internal class ConfigurationRefreshManager : IConfigurationRefreshManager
    {
        private const int LogEventId = LogEventIds.ConfigurationRefreshManager;

        /// <summary>
        /// The name used to read this manager's BackgroundServiceOptions from the options monitor.
        /// </summary>
        public const string OptionsName = nameof(ConfigurationRefreshManager);

        private readonly ILogger<ConfigurationRefreshManager> _logger;
        private readonly IReadOnlyList<IConfigurationRefresher> _refreshers;
        private readonly StartStopManager _startStopManager;
        private readonly ISystemClock _systemClock;

        public ConfigurationRefreshManager(IOptionsMonitor<BackgroundServiceOptions> optionsMonitor, IEnumerable<IConfigurationRefresher> refreshers,
            ISystemClock systemClock, ILogger<ConfigurationRefreshManager> logger)
        {
            var options = (optionsMonitor ?? throw new ArgumentNullException(nameof(optionsMonitor))).Get(OptionsName);
            // The refreshers are copied once here, so the set of refreshers is fixed for this
            // instance.
            _refreshers = (refreshers ?? throw new ArgumentNullException(nameof(refreshers))).ToList();
            _systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _startStopManager = new StartStopManager(RefreshLoopAsync, options.AutoRestartDelay, _logger);
        }

        private async Task RefreshLoopAsync(CancellationToken cancellationToken)
        {
            // MinValue makes every refresher due on the first pass.
            var nextRefresh = _refreshers.ToDictionary(i => i, _ => DateTimeOffset.MinValue);

            while (!cancellationToken.IsCancellationRequested)
            {
                foreach (var refresher in _refreshers)
                {
                    // Time is read per refresher, so each schedule counts from that refresher's
                    // own start. Example: at 10:00:00 with a 5-minute interval and a 30-second
                    // ErrorDelay, success gives 10:05:00 and failure gives 10:00:30.
                    var now = _systemClock.UtcNow;
                    if (now < nextRefresh[refresher])
                    {
                        continue;
                    }

                    // Refreshers run in sequence, so a slow refresher delays the ones after it in
                    // the same pass.
                    var refreshed = await refresher.RefreshConfigurationAsync().ConfigureAwait(false);
                    nextRefresh[refresher] = now + (refreshed ? refresher.RefreshInterval : refresher.ErrorDelay);
                    _logger.LogDebug(LogEventId, "{Refresher} refreshed: {Refreshed}. Next refresh at {NextRefresh}.",
                        refresher.GetType().Name, refreshed, nextRefresh[refresher]);
                }

                // A due time is therefore noticed up to about a second late. Cancelling the token
                // during this wait raises TaskCanceledException out of the loop.
                await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
            }
        }

        public void Start() => _startStopManager.Start();

        public void Stop() => _startStopManager.Stop();
    }
}
