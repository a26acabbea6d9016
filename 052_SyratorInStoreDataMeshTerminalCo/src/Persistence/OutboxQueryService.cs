using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	/// <summary>
	/// Rotates across every OutboxDataType value, resuming at the type after the last one that came
	/// up empty rather than restarting at the first.
	/// </summary>
	public class OutboxQueryService : IOutboxQueryService
	{
		private readonly LinkedList<OutboxDataType> _dataTypes;
		private readonly ILogger<OutboxQueryService> _logger;
		private readonly IOutboxRepository _repository;

		/// <summary>
		/// Points at the type to query next; it stays on a type while that type keeps yielding
		/// records, so one busy type can be served repeatedly.
		/// </summary>
		private LinkedListNode<OutboxDataType> _lastDataType;

		public OutboxQueryService(IOutboxRepository repository, ILogger<OutboxQueryService> logger)
		{
			_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));

			_dataTypes = InitializeDataTypes();
			_lastDataType = _dataTypes.First;
		}

		/// <summary>
		/// Returns null only after every data type has been queried once with no result; the
		/// position then ends back where it started.
		/// </summary>
		public async Task<OutboxRecord> GetNextRecordAsync()
		{
			// Keep track of where we start - there might not be any new records.
			var startingDataType = _lastDataType.Value;

			do
			{
				_logger.LogDebug($"Querying for record of type '{_lastDataType.Value}'");
				var record = await _repository.GetNextRecordAsync(_lastDataType.Value).ConfigureAwait(false);

				if (record != null)
				{
					_logger.LogDebug($"Record of type '{_lastDataType.Value}' found (ID:{{RecordId}}).", record.Id);
					return record;
				}
				else
				{
					_logger.LogDebug($"No record of type '{_lastDataType.Value}' found.");
				}

				// Next data type:
				// Move to the next link, if any - roll around to first if we were last.
				_lastDataType = _lastDataType.Next ?? _dataTypes.First;
			} while (_lastDataType.Value != startingDataType);// If we've been through the complete list of data types once without success, return null.

			return null;
		}

		private LinkedList<OutboxDataType> InitializeDataTypes()
		{
			// List order follows the enum's numeric values, so Composite is tried first on a fresh
			// instance.
			return new LinkedList<OutboxDataType>(Enum.GetValues(typeof(OutboxDataType)) as OutboxDataType[]);
		}
	}
}
