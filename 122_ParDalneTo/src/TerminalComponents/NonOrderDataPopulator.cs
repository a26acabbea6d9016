/*
 * Copies one snapshot of non-order data from the in-store provider into the outbox, one category
 * at a time. PopulateOutbox gets the snapshot through GetData, which turns a null result or any
 * exception into a logged null, and then passes each category to TrySaveData along with the
 * snapshot's business date. The boolean it returns says whether every category was saved or
 * skipped. ErrorDelay and PopulationInterval expose the configured timings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    internal class NonOrderDataPopulator : IOutboxPopulator
    {
        private const int LogEventId = 25080;
        private readonly IInStoreDataProvider _inStoreDataProvider;
        private readonly ILogger<NonOrderDataPopulator> _logger;
        private readonly NonOrderDataPopulatorOptions _options;
        private readonly IOutboxService _outboxService;

        public TimeSpan ErrorDelay => _options.ErrorDelay;

        public TimeSpan PopulationInterval => _options.PopulationInterval;

        [ExcludeFromCodeCoverage]
        public NonOrderDataPopulator(IOptions<NonOrderDataPopulatorOptions> options,
            IInStoreDataProvider inStoreDataProvider,
            IOutboxService outboxService,
            ILogger<NonOrderDataPopulator> logger)
        {
            _options = options.Value ?? throw new ArgumentNullException(nameof(options));
            _inStoreDataProvider = inStoreDataProvider ?? throw new ArgumentNullException(nameof(inStoreDataProvider));
            _outboxService = outboxService ?? throw new ArgumentNullException(nameof(outboxService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private NonOrderData? GetData()
        {
            try
            {
                var data = _inStoreDataProvider.GetNonOrderData();

                // A null result is logged but still returned, and PopulateOutbox treats it as a
                // failure.
                if (data == null)
                {
                    _logger.LogError(LogEventId, "InStoreDataProvider returned null non-order data.");
                }

                return data;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a provider failure makes
                // PopulateOutbox return false instead of propagating.
                _logger.LogError(25081, ex, "Error retrieving non-order data.");
                return null;
            }
        }

        public bool PopulateOutbox()
        {
            var data = GetData();

            if (data == null)
            {
                return false;
            }

            // The non-short-circuit & makes every category attempt its save even after an earlier
            // one fails; with && a CashDrawers failure would skip the other seven. For example, if
            // Items throws and the other seven succeed, the result is false and those seven are
            // already saved.
            return TrySaveData(data.CashDrawers, data.BusinessDate, "CashDrawers")
                & TrySaveData(data.Employees, data.BusinessDate, "Employees")
                & TrySaveData(data.ExcessCashNotifications, data.BusinessDate, "ExcessCashNotifications")
                & TrySaveData(data.Items, data.BusinessDate, "Items")
                & TrySaveData(data.PermissionOverrides, data.BusinessDate, "PermissionOverrides")
                & TrySaveData(data.Scalars, data.BusinessDate, "Scalars")
                & TrySaveData(data.SkimEvents, data.BusinessDate, "SkimEvents")
                & TrySaveData(data.Tills, data.BusinessDate, "Tills");
        }

        private bool TrySaveData(object? data, DateTime businessDate, string dataType)
        {
            // A missing category counts as success, so an absent category never fails the run.
            if (data == null)
            {
                _logger.LogDebug(25082, "Skipping save operation: '{DataType}' data is null.", dataType);
                return true;
            }

            try
            {
                // Each category object is passed as-is with the shared business date. A failure
                // here does not undo categories that were saved earlier in the same run.
                _outboxService.SaveNonOrders(data, businessDate);
                _logger.LogDebug(25083, "'{DataType}' data saved successfully.", dataType);
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(25084, ex, "Error saving '{DataTye}' data.", dataType);
                return false;
            }
        }
    }
}
