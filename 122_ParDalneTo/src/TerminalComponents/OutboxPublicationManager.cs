/*
 * Runs a background loop that periodically asks each registered outbox publisher to publish, gated
 * by external configuration and paced separately for each publisher. Start and Stop hand the loop
 * to a StartStopManager built in the constructor. Each iteration checks ShouldPublishOutbox and
 * then calls PublishOutboxAsync. That method skips publishers whose NextPublish is still ahead,
 * and reschedules each one it calls with a back-off that GetNextPublish picks from its consecutive
 * error count. The state for each publisher lives in an OutboxPublisherState that is created once
 * and changed on every pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents;

internal class OutboxPublicationManager
    : IOutboxPublicationManager
{
    private const int LogEventId = 25160;

    public const string OptionsName = nameof(OutboxPublicationManager);

    private readonly IExternalConfigurationProvider _configurationProvider;

    /// <summary>
    /// Time of the last message giving a disabled reason. All four reasons in ShouldPublishOutbox
    /// share it, so LogOnce throttles them together. It starts at DateTimeOffset.MinValue, so the
    /// first message is always written.
    /// </summary>
    private DateTimeOffset _lastNoOutboxPublishMessage;

    private readonly ILogger < OutboxPublicationManager > _logger;

    private readonly BackgroundServiceOptions _options;

    private readonly IReadOnlyList < OutboxPublisherState > _outboxPublishers;

    private readonly StartStopManager _startStopManager;

    private readonly ISystemClock _systemClock;

    [ExcludeFromCodeCoverage]
    public OutboxPublicationManager (
        IOptionsMonitor < BackgroundServiceOptions > optionsMonitor,
        IEnumerable < IOutboxPublisher > outboxPublishers,
        IExternalConfigurationProvider configurationProvider,
        ISystemClock systemClock,
        ILogger < OutboxPublicationManager > logger )
    {
        _options = ( optionsMonitor ?? throw new ArgumentNullException(nameof(optionsMonitor)) ).Get(OptionsName);

        // Each publisher gets a state with zero errors and a default NextPublish, which is earlier
        // than any real clock reading, so every publisher is due on the first pass.
        _outboxPublishers = ( outboxPublishers ?? throw new ArgumentNullException(nameof(outboxPublishers)) )
            .Select(i => new OutboxPublisherState(i))
            .ToList();

        _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));

        _systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));

        _logger = logger ?? throw new ArgumentNullException(nameof(logger));

        // The loop delegate and the configured restart delay go to the StartStopManager; Start and
        // Stop only forward to it.
        _startStopManager = new StartStopManager(
            PublishOutboxLoopAsync,
            _options.AutoRestartDelay,
            _logger);
    }

    /// <summary>
    /// Reads now once for the whole pass, so a later publisher's schedule is computed from the
    /// start of the pass, not from when it ran. Publishers run one after another, and one that
    /// throws affects only its own state.
    /// </summary>
    internal async Task PublishOutboxAsync ()
    {
        var now = _systemClock.UtcNow;

        foreach ( var publisher in _outboxPublishers )
        {
            // A publisher that is not yet due keeps its error count and schedule unchanged.
            if ( now < publisher.NextPublish )
            {
                continue;
            }

            try
            {
                var result = await publisher.Publisher.PublishOutboxAsync()
                    .ConfigureAwait(false);

                if ( result )
                {
                    // The count is reset before GetNextPublish runs, so a success always schedules
                    // the 2-second interval.
                    publisher.ConsecutiveErrors = 0;
                    publisher.NextPublish = GetNextPublish(
                        publisher,
                        now);

                    _logger.LogDebug(
                        LogEventId,
                        "Outbox publishing succeeded for {PublisherType}. Next attempt at {NextPublish}.",
                        publisher.Name,
                        publisher.NextPublish);

                    continue;
                }

                // A false return counts as an error just like a thrown exception, and lengthens
                // the back-off.
                publisher.ConsecutiveErrors++;

                publisher.NextPublish = GetNextPublish(
                    publisher,
                    now);

                _logger.LogWarning(
                    LogEventId + 1,
                    "Outbox publishing failed for {PublisherType}. Next publish at {NextPublish}.",
                    publisher.Name,
                    publisher.NextPublish);
            }
            catch ( Exception exception )
            {
                publisher.ConsecutiveErrors++;

                publisher.NextPublish = GetNextPublish(
                    publisher,
                    now);

                _logger.LogError(
                    LogEventId + 2,
                    exception,
                    "{PublisherType} threw an unexpected exception. Next attempt at {NextPublish}",
                    publisher.Name,
                    publisher.NextPublish);
            }
        }
    }

    /// <summary>
    /// Cancellation during any Task.Delay throws OperationCanceledException out of the loop; the
    /// while test only sees cancellation between iterations. PublishOutboxAsync takes no token, so
    /// a pass already running is not interrupted.
    /// </summary>
    private async Task PublishOutboxLoopAsync ( CancellationToken cancellationToken )
    {
        _logger.LogInformation(
            LogEventId + 3,
            $"Waiting on initial delay of {_options.InitialDelay} before publishing Data Feed outbox.");

        await Task.Delay(
                _options.InitialDelay,
                cancellationToken)
            .ConfigureAwait(false);

        while ( !cancellationToken.IsCancellationRequested )
        {
            if ( !ShouldPublishOutbox() )
            {
                // While publishing is disabled, the configuration is checked again every 15
                // seconds.
                await Task.Delay(
                        TimeSpan.FromSeconds(15),
                        cancellationToken)
                    .ConfigureAwait(false);

                continue;
            }

            await PublishOutboxAsync()
                .ConfigureAwait(false);

            // This pause limits how precisely the per-publisher schedule is kept: a publisher due
            // in 5 seconds runs on the first pass after that time.
            await Task.Delay(
                    TimeSpan.FromSeconds(2),
                    cancellationToken)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Checks run in order and the first failing one decides the logged reason.
    /// DataFeedConfiguration is tested for null before IsEnabled is read.
    /// </summary>
    internal bool ShouldPublishOutbox ()
    {
        if ( _configurationProvider.AwsCredentials == null )
        {
            LogOnce(
                _logger,
                ref _lastNoOutboxPublishMessage,
                "Data Feed outbox publishing is disabled: No AWS credentials.");

            return false;
        }

        if ( !_configurationProvider.FeatureFlagValue )
        {
            LogOnce(
                _logger,
                ref _lastNoOutboxPublishMessage,
                "Data Feed outbox publishing is disabled: Feature flag is false.");

            return false;
        }

        if ( _configurationProvider.DataFeedConfiguration == null )
        {
            LogOnce(
                _logger,
                ref _lastNoOutboxPublishMessage,
                "Data Feed outbox publishing is disabled: No Data Feed configuration.");

            return false;
        }

        if ( !_configurationProvider.DataFeedConfiguration.IsEnabled )
        {
            LogOnce(
                _logger,
                ref _lastNoOutboxPublishMessage,
                "Data Feed outbox publishing is disabled: Data Feed configuration is not enabled.");

            return false;
        }

        return true;
    }

    public void Start ()
    {
        _startStopManager.Start();
    }

    public void Stop ()
    {
        _startStopManager.Stop();
    }

    #region Nested type: OutboxPublisherState

    [ExcludeFromCodeCoverage]
    public class OutboxPublisherState
    {
        public int ConsecutiveErrors { get; set; }

        public DateTimeOffset NextPublish { get; set; }

        /// <summary>
        /// Runtime type name of the publisher, used only in log messages.
        /// </summary>
        public string Name { get; }

        public IOutboxPublisher Publisher { get; }

        public OutboxPublisherState ( IOutboxPublisher publisher )
        {
            Publisher = publisher;

            Name = publisher.GetType()
                .Name;
        }
    }

    #endregion

    #region Static utilities

    /// <summary>
    /// Back-off by consecutive errors: 0 gives 2 s, 1 to 4 give 5 s, 5 to 9 give 10 s, and 10 or
    /// more give 60 s. Example: a publisher on its third failure in a pass starting at T gets
    /// NextPublish T + 5 s, and after its tenth failure it gets T + 60 s.
    /// </summary>
    internal static DateTimeOffset GetNextPublish (
        OutboxPublisherState publisher,
        DateTimeOffset now )
    {
        var timeSpan = publisher.ConsecutiveErrors switch
        {
            0 => TimeSpan.FromSeconds(2),
            < 5 => TimeSpan.FromSeconds(5),
            < 10 => TimeSpan.FromSeconds(10),
            _ => TimeSpan.FromSeconds(60)
        };

        var nextPublish = now + timeSpan;

        return nextPublish;
    }

    /// <summary>
    /// Writes the message only if at least 5 minutes have passed since lastMessage, then stores the
    /// current time through the ref. It reads DateTimeOffset.UtcNow directly instead of the
    /// injected clock. Example: a credentials message at T suppresses a feature-flag message at T +
    /// 2 min, because both share one timestamp.
    /// </summary>
    internal static void LogOnce (
        ILogger logger,
        ref DateTimeOffset lastMessage,
        string message )
    {
        var now = DateTimeOffset.UtcNow;

        if ( now - lastMessage < TimeSpan.FromMinutes(5) )
        {
            return;
        }

        logger.LogInformation(
            LogEventId + 4,
            message);

        lastMessage = now;
    }

    #endregion
}
