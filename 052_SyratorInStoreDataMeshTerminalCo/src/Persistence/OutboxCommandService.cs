/*
 * Marks an outbox record as sent by passing its ID and the current UTC time from the injected
 * clock to the repository. Every constructor argument is required, and a null one throws at
 * construction.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public class OutboxCommandService : IOutboxCommandService
	{
		private readonly ILogger<OutboxCommandService> _logger;
		private readonly IOutboxRepository _repository;
		private readonly ISystemClock _systemClock;

		public OutboxCommandService(IOutboxRepository repository, ISystemClock systemClock, ILogger<OutboxCommandService> logger)
		{
			_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			_systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public async Task MarkRecordSentAsync(OutboxRecord record)
		{
			if (record == null)
			{
				throw new ArgumentNullException(nameof(record));
			}

			_logger.LogDebug($"Marking record sent (ID: {record.Id}).");
			// Only the record's Id is used, and the sent time is read from the clock at call time.
			// The SentTime property of the passed object is left unchanged.
			await _repository.MarkRecordSentAsync(record.Id, _systemClock.UtcNow).ConfigureAwait(false);
		}
	}
}
