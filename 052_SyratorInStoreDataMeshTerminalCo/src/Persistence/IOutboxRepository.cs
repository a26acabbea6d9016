using System;
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public interface IOutboxRepository
	{
		/// <summary>
		/// Delete records with a business date equal to or earlier than the specified date.
		/// </summary>
		/// <param name="maxBusinessDate">The specified business date.</param>
		/// <returns>A task that completes once the records have been deleted.</returns>
		Task DeleteRecordsAsync(DateTime maxBusinessDate);

		/// <summary>
		/// Determine whether a record matching the business date, type and hash exists.
		/// </summary>
		/// <param name="businessDate">The specified business date.</param>
		/// <param name="dataType">The data type.</param>
		/// <param name="dataHash">The hash of the data.</param>
		/// <returns>A task that returns true if the record exists, else false.</returns>
		Task<bool> DoesRecordExistAsync(DateTime businessDate, OutboxDataType dataType, string dataHash);

		/// <summary>
		/// Get the most recent record given the specified data type.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>A task that returns the most recent record, or null if no records exist.</returns>
		Task<OutboxRecord> GetMostRecentRecordAsync(OutboxDataType dataType);

		/// <summary>
		/// Picks FIFO or LIFO by data type; returns null when no unsent record qualifies and throws
		/// for an unmapped type.
		/// </summary>
		Task<OutboxRecord> GetNextRecordAsync(OutboxDataType dataType);

		/// <summary>
		/// Insert a new outbox record.
		/// </summary>
		/// <param name="record">The record to insert.</param>
		/// <returns>A task that completes when the record has been committed. If an exception is thrown during processing, the task will fault.</returns>
		Task InsertRecordAsync(OutboxRecord record);

		/// <summary>
		/// Update a record as sent
		/// </summary>
		/// <param name="recordId">The record ID.</param>
		/// <param name="sentTime">The sent date/time.</param>
		/// <returns>A task that completes when the record has been marked sent. If an exception is thrown during processing, the task will fault.</returns>
		Task MarkRecordSentAsync(long recordId, DateTimeOffset sentTime);

		/// <summary>
		/// Update an existing outbox record.
		/// </summary>
		/// <param name="record">The record to update.</param>
		/// <returns>A task that completes when the record has been committed. If an exception is thrown during processing, the task will fault.</returns>
		Task UpdateRecordAsync(OutboxRecord record);
	}
}
