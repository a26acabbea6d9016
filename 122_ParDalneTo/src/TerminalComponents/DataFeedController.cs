/*
 * Single handle the host uses for the data feed: it forwards schema migration, outbox purge and
 * manual outbox updates to their services and starts or stops the three background managers as a
 * group. It keeps no state beyond the injected services, which the constructor requires to be
 * non-null.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// The host's handle on the data feed: the outbox schema, its purge and update, and the
    /// background services (configuration refresh, outbox population and publication).
    /// </summary>
    internal class DataFeedController : IDataFeedController
    {
        private readonly IConfigurationRefreshManager _configurationRefreshManager;
        private readonly IOutboxPopulationManager _outboxPopulationManager;
        private readonly IOutboxPublicationManager _outboxPublicationManager;
        private readonly IOutboxPurger _outboxPurger;
        private readonly ISchemaMigrator _schemaMigrator;

        public DataFeedController(ISchemaMigrator schemaMigrator, IOutboxPurger outboxPurger, IConfigurationRefreshManager configurationRefreshManager,
            IOutboxPopulationManager outboxPopulationManager, IOutboxPublicationManager outboxPublicationManager)
        {
            _schemaMigrator = schemaMigrator ?? throw new ArgumentNullException(nameof(schemaMigrator));
            _outboxPurger = outboxPurger ?? throw new ArgumentNullException(nameof(outboxPurger));
            _configurationRefreshManager = configurationRefreshManager ?? throw new ArgumentNullException(nameof(configurationRefreshManager));
            _outboxPopulationManager = outboxPopulationManager ?? throw new ArgumentNullException(nameof(outboxPopulationManager));
            _outboxPublicationManager = outboxPublicationManager ?? throw new ArgumentNullException(nameof(outboxPublicationManager));
        }

        public void EnsureSchemaIsCurrent() => _schemaMigrator.EnsureSchemaIsCurrent();

        public void PurgeOutbox() => _outboxPurger.PurgeOutbox();

        public void StartBackgroundServices()
        {
            // Start order puts configuration refresh first, then population that fills the outbox,
            // then publication last.
            _configurationRefreshManager.Start();
            _outboxPopulationManager.Start();
            _outboxPublicationManager.Start();
        }

        public void StopBackgroundServices()
        {
            // Stops in the reverse of the start order, so publication ends first and configuration
            // refresh last.
            _outboxPublicationManager.Stop();
            _outboxPopulationManager.Stop();
            _configurationRefreshManager.Stop();
        }

        /// <summary>
        /// Runs every populator once on the calling thread, independent of the background loop and
        /// of whether the feed is enabled.
        /// </summary>
        public bool UpdateOutbox() => _outboxPopulationManager.UpdateOutbox();
    }
}
