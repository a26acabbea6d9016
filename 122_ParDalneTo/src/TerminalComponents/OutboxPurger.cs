/*
 * Deletes outbox data older than a retention window, counted in days back from the terminal's
 * current business date, and then logs the cutoff date.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents;

internal class OutboxPurger : IOutboxPurger
{
    private const int LogEventId = 25180;

    private readonly ILogger < OutboxPurger > _logger;

    private readonly OutboxPurgerOptions _options;

    private readonly IOutboxRepository _repository;

    private readonly IDataFeedTerminalStateProvider _stateProvider;

    [ExcludeFromCodeCoverage]
    public OutboxPurger (
        IOptions < OutboxPurgerOptions > options,
        IDataFeedTerminalStateProvider stateProvider,
        IOutboxRepository repository,
        ILogger < OutboxPurger > logger )
    {
        _options = options.Value ?? throw new ArgumentNullException(nameof(options));

        _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));

        _repository = repository ?? throw new ArgumentNullException(nameof(repository));

        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void PurgeOutbox ()
    {
        // The time of day is dropped so that the cutoff falls on a date boundary.
        var currentBusinessDate = _stateProvider.GetBusinessDate()
            .Date;

        // Example: with DataRetentionDays set to 7, the cutoff is the date seven days before the
        // current business date. Whether data on that date itself is removed depends on
        // PurgeOldData.
        var purgeBeforeBusinessDate = currentBusinessDate.AddDays(-_options.DataRetentionDays);

        _repository.PurgeOldData(purgeBeforeBusinessDate);

        _logger.LogInformation(
            LogEventId,
            "Data Feed outbox purged up to {BusinessDate:yyyy-MM-dd}.",
            purgeBeforeBusinessDate);
    }
}
