/*
 * Keeps the outbox filled by running each populator on its own schedule. A background loop owned
 * by a StartStopManager wakes once a second and, while the feed status is enabled, runs every
 * populator whose next time has come; the host can also run all populators at once through
 * UpdateOutbox. A shared lock keeps the loop and a manual update from running populators at the
 * same time.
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
    /// Fills the outbox from every populator while the feed is enabled: each is due again after
    /// its population interval, or after its error delay when it failed.
    /// </summary>
    internal class OutboxPopulationManager : IOutboxPopulationManager
    {
        private const int LogEventId = LogEventIds.OutboxPopulationManager;

        public const string OptionsName = nameof(OutboxPopulationManager);

        private readonly IDataFeedStatus _dataFeedStatus;
        private readonly ILogger<OutboxPopulationManager> _logger;
        private readonly IReadOnlyList<IOutboxPopulator> _populators;
        private readonly StartStopManager _startStopManager;
        private readonly ISystemClock _systemClock;
        private readonly object _lock = new object();

        public OutboxPopulationManager(IOptionsMonitor<BackgroundServiceOptions> optionsMonitor, IEnumerable<IOutboxPopulator> populators,
            IDataFeedStatus dataFeedStatus, ISystemClock systemClock, ILogger<OutboxPopulationManager> logger)
        {
            // Reads the background options by this manager's name; only the restart delay is used,
            // for the StartStopManager below.
            var options = (optionsMonitor ?? throw new ArgumentNullException(nameof(optionsMonitor))).Get(OptionsName);
            _populators = (populators ?? throw new ArgumentNullException(nameof(populators))).ToList();
            _dataFeedStatus = dataFeedStatus ?? throw new ArgumentNullException(nameof(dataFeedStatus));
            _systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _startStopManager = new StartStopManager(PopulateLoopAsync, options.AutoRestartDelay, _logger);
        }

        private bool Populate(IOutboxPopulator populator)
        {
            try
            {
                // The lock serializes populators between the background loop and UpdateOutbox,
                // which can run on different threads.
                lock (_lock)
                {
                    return populator.PopulateOutbox();
                }
            }
            catch (Exception exception)
            {
                // A throwing populator is logged by type name and counted as a failure, so one bad
                // populator does not end the loop.
                _logger.LogError(LogEventId, exception, "{Populator} threw an unexpected exception.", populator.GetType().Name);
                return false;
            }
        }

        private async Task PopulateLoopAsync(CancellationToken cancellationToken)
        {
            // The schedule is rebuilt on each loop start with every populator due at once, since
            // MinValue precedes any clock time. It lives only in this call, so an automatic
            // restart runs all populators again immediately.
            var nextPopulation = _populators.ToDictionary(i => i, _ => DateTimeOffset.MinValue);

            while (!cancellationToken.IsCancellationRequested)
            {
                // While the feed is disabled the schedule is left untouched, so populators that
                // fell due run as soon as the feed is enabled again.
                if (_dataFeedStatus.IsEnabled)
                {
                    foreach (var populator in _populators)
                    {
                        // The clock is read per populator, so a slow populator pushes back the
                        // time seen by the ones after it.
                        var now = _systemClock.UtcNow;
                        if (now >= nextPopulation[populator])
                        {
                            // Example: a populator with a one-minute interval succeeding at
                            // 10:00:00 is next due at 10:01:00; if it fails and its error delay is
                            // 30 seconds, at 10:00:30. Because the loop sleeps one second between
                            // passes, a run can start up to about a second after it fell due.
                            nextPopulation[populator] = now + (Populate(populator) ? populator.PopulationInterval : populator.ErrorDelay);
                        }
                    }
                }

                // Cancellation during the delay throws OperationCanceledException, which
                // StartStopManager treats as a normal stop.
                await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
            }
        }

        public void Start() => _startStopManager.Start();

        public void Stop() => _startStopManager.Stop();

        /// <summary>
        /// Runs every populator once now, whether or not the feed is enabled; true when all
        /// succeeded.
        /// </summary>
        public bool UpdateOutbox()
        {
            var success = true;
            foreach (var populator in _populators)
            {
                // The non-short-circuit &= still runs every populator after one fails; a failure
                // only makes the result false.
                success &= Populate(populator);
            }

            _logger.LogDebug(LogEventId + 1, "Outbox updated: {Success}.", success);
            return success;
        }
    }
}
