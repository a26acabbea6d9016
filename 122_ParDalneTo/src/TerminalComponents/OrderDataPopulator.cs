/*
 * Moves orders modified since the outbox's last recorded change into the outbox. GetData reads the
 * terminal's business date, asks the outbox for the latest effective modified time on that date,
 * and requests the orders changed since then from the in-store provider. Null data, a null order
 * array or any exception becomes a logged null. PopulateOutbox returns false in that case, returns
 * true without saving for an empty array, and otherwise saves all orders in one call, logging and
 * catching any save failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    internal class OrderDataPopulator : IOutboxPopulator
    {
        private const int LogEventId = 25120;
        private readonly IExternalConfigurationProvider _configurationProvider;
        private readonly TimeSpan _defaultPopulationInterval;
        private readonly IInStoreDataProvider _inStoreDataProvider;
        private readonly ILogger<OrderDataPopulator> _logger;
        private readonly OrderDataPopulatorOptions _options;
        private readonly IOutboxService _outboxService;
        private readonly IDataFeedTerminalStateProvider _terminalStateProvider;

        public TimeSpan ErrorDelay => _options.ErrorDelay;

        /// <summary>
        /// Read on every access, so a changed interval in the external configuration takes effect
        /// without rebuilding this object. When the data-feed configuration is unavailable, the
        /// interval falls back to 3 seconds.
        /// </summary>
        public TimeSpan PopulationInterval => _configurationProvider.DataFeedConfiguration?.UpdateInterval ?? _defaultPopulationInterval;

        [ExcludeFromCodeCoverage]
        public OrderDataPopulator(IOptions<OrderDataPopulatorOptions> options,
            IDataFeedTerminalStateProvider terminalStateProvider,
            IInStoreDataProvider inStoreDataProvider,
            IOutboxService outboxService,
            IExternalConfigurationProvider configurationProvider,
            ILogger<OrderDataPopulator> logger)
        {
            _options = options.Value ?? throw new ArgumentNullException(nameof(options));
            _terminalStateProvider = terminalStateProvider ?? throw new ArgumentNullException(nameof(terminalStateProvider));
            _inStoreDataProvider = inStoreDataProvider ?? throw new ArgumentNullException(nameof(inStoreDataProvider));
            _outboxService = outboxService ?? throw new ArgumentNullException(nameof(outboxService));
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _defaultPopulationInterval = TimeSpan.FromSeconds(3);
        }

        public bool PopulateOutbox()
        {
            var data = GetData();

            if (data == null)
            {
                return false;
            }

            // GetData has already ruled out a null Orders array, so Length can be read directly.
            if (data.Orders.Length == 0)
            {
                _logger.LogDebug(LogEventId, "Skipping save operation: No modified orders were returned.");
                return true;
            }

            try
            {
                // The orders are saved with the business date that the provider returned, not the
                // one read in GetData.
                _outboxService.SaveOrders(data.Orders, data.BusinessDate);
                _logger.LogDebug(25121, "Order data saved successfully.");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(25122, ex, "Error saving order data.");
                return false;
            }
        }

        private OrderData? GetData()
        {
            try
            {
                var businessDate = _terminalStateProvider.GetBusinessDate();
                // The outbox's own latest modified time for the business date serves as the
                // cursor, so the provider is asked only for orders changed after it.
                var lastEffectiveModifiedTime = _outboxService.GetOrdersLastEffectiveModifiedTime(businessDate);
                var data = _inStoreDataProvider.GetOrderData(lastEffectiveModifiedTime);

                // A null result and a null Orders array both count as failure.
                if (data == null || data.Orders == null)
                {
                    _logger.LogError(25123, "InStoreDataProvider returned null order data.");
                    return null;
                }

                return data;
            }
            catch (Exception ex)
            {
                _logger.LogError(25124, ex, "Error retrieving order data.");
                return null;
            }
        }
    }
}
