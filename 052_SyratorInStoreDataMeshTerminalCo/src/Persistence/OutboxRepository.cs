/*
 * Stores and queries outbox rows in a SQLite table, creating and disposing a new connection on
 * each call. Business dates are written as the date part only, times as round-trip text, and data
 * types as enum names, and ReadRecord parses them back the same way. GetNextRecordAsync chooses
 * oldest-first or newest-per-business-date selection by data type, and both paths map at most one
 * row through QueryRecordAsync.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Threading.Tasks;
using Dapper;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public class OutboxRepository : IOutboxRepository
	{
		private readonly ISqliteConnectionFactory _connectionFactory;

		public OutboxRepository(ISqliteConnectionFactory connectionFactory)
		{
			_connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
		}

		/// <summary>
		/// Builds an anonymous object whose property names match the @ parameters, which Dapper
		/// binds by name. A null SentTime becomes a database NULL.
		/// </summary>
		private object BuildCommandParameters(OutboxRecord record)
		{
			var parameters = new
			{
				BusinessDate = record.BusinessDate.Date,
				CreatedTime = record.CreatedTime.ToString("O"),
				Data = record.Data,
				DataHash= record.DataHash,
				DataType = record.DataType.ToString(),
				Id = record.Id,
				SentTime = record?.SentTime.HasValue == true ? record.SentTime.Value.ToString("O") : null
			};

			return parameters;
		}

		public async Task DeleteRecordsAsync(DateTime maxBusinessDate)
		{
			// Removes every row on or before the given day, whatever its type or sent state. The
			// time of day is dropped, so an input of 15:30 compares against that day's midnight
			// and still deletes that whole day.
			string commandText = $"DELETE FROM [{OutboxConstants.TableName}] WHERE {OutboxConstants.BusinessDate} <= @{OutboxConstants.BusinessDate}";

			using (var connection = _connectionFactory.Create())
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText = commandText;
					command.Parameters.AddWithValue(OutboxConstants.BusinessDate, maxBusinessDate.Date);

					await connection.OpenAsync().ConfigureAwait(false);
					await command.ExecuteNonQueryAsync().ConfigureAwait(false);
				}
			}
		}

		public async Task<bool> DoesRecordExistAsync(DateTime businessDate, OutboxDataType dataType, string dataHash)
		{
			if (string.IsNullOrWhiteSpace(dataHash))
			{
				throw new ArgumentException("A valid data hash must be specified.", nameof(dataHash));
			}

			// Matches on date part, type name and hash together, and reading any row gives true.
			// The same hash on another day or type does not match.
			string commandText = $"SELECT {OutboxConstants.Id} FROM [{OutboxConstants.TableName}] WHERE {OutboxConstants.BusinessDate} = @{OutboxConstants.BusinessDate} AND {OutboxConstants.DataType} = @{OutboxConstants.DataType} AND {OutboxConstants.DataHash} = @{OutboxConstants.DataHash}";

			using (var connection = _connectionFactory.Create())
			using (var command = connection.CreateCommand())
			{
				command.CommandText = commandText;
				command.Parameters.AddWithValue(OutboxConstants.BusinessDate, businessDate.Date);
				command.Parameters.AddWithValue(OutboxConstants.DataType, dataType.ToString());
				command.Parameters.AddWithValue(OutboxConstants.DataHash, dataHash);

				await connection.OpenAsync().ConfigureAwait(false);

				using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
				{
					return await reader.ReadAsync().ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Reads every row, sent or not, with no ordering applied. An empty table gives an empty
		/// list.
		/// </summary>
		public async Task<IList<OutboxRecord>> GetAllRecords()
		{
			string commandText = $"SELECT * FROM [{OutboxConstants.TableName}]";

			using (var connection = _connectionFactory.Create())
			using (var command = connection.CreateCommand())
			{
				command.CommandText = commandText;

				await connection.OpenAsync().ConfigureAwait(false);

				using (var reader = await command.ExecuteReaderAsync(System.Data.CommandBehavior.SingleResult).ConfigureAwait(false))
				{
					var records = new List<OutboxRecord>();
					while (await reader.ReadAsync().ConfigureAwait(false))
					{
						records.Add(ReadRecord(reader));
					}

					return records;
				}
			}
		}

		public Task<OutboxRecord> GetMostRecentRecordAsync(OutboxDataType dataType)
		{
			// Treats sent and unsent rows alike and takes the greatest CreatedTime, compared as
			// stored text. Returns null when the type has no rows.
			string commandText = $"SELECT * FROM [{OutboxConstants.TableName}] WHERE {OutboxConstants.DataType} = @{OutboxConstants.DataType} ORDER BY {OutboxConstants.CreatedTime} DESC LIMIT 1";

			return QueryRecordAsync(commandText, command =>
			{
				command.Parameters.AddWithValue(OutboxConstants.DataType, dataType.ToString());
			});
		}

		public Task<OutboxRecord> GetNextFifoRecordAsync(OutboxDataType dataType)
		{
			// Returns this type's unsent row with the smallest CreatedTime, so records go out in
			// creation order. Returns null when none are pending.
			string commandText = $"SELECT * FROM [{OutboxConstants.TableName}] WHERE {OutboxConstants.DataType} = @{OutboxConstants.DataType} AND {OutboxConstants.SentTime} IS NULL ORDER BY {OutboxConstants.CreatedTime} LIMIT 1";

			return QueryRecordAsync(commandText, command =>
			{
				command.Parameters.AddWithValue(OutboxConstants.DataType, dataType.ToString());
			});
		}

		public Task<OutboxRecord> GetNextLifoRecordAsync(OutboxDataType dataType)
		{
			// The subquery finds the latest CreatedTime of this type for each business date, sent
			// rows included. The join keeps only rows at that time, the filter keeps unsent ones,
			// and the earliest date comes first. If day A has unsent rows at 10:00 and 11:00 and
			// day B has one at 09:00, A's 11:00 row is returned and 10:00 never is. Once a day's
			// newest row is sent, that day yields nothing until a newer row is inserted for it.
			string commandText = $@"SELECT
o.{OutboxConstants.Id},
MAX(o.{OutboxConstants.CreatedTime}) AS {OutboxConstants.CreatedTime},
o.{OutboxConstants.BusinessDate},
o.{OutboxConstants.DataType},
o.{OutboxConstants.Data},
o.{OutboxConstants.DataHash},
o.{OutboxConstants.SentTime}
FROM {OutboxConstants.TableName} o
JOIN (SELECT MAX(y.{OutboxConstants.CreatedTime}) as MaxCreatedTime,  y.BusinessDate from {OutboxConstants.TableName} y WHERE y.DataType = @{OutboxConstants.DataType} GROUP by y.BusinessDate) z
  on z.BusinessDate = o.BusinessDate AND z.MaxCreatedTime = o.{OutboxConstants.CreatedTime}
WHERE o.{OutboxConstants.SentTime} IS NULL AND o.{OutboxConstants.DataType} = @{OutboxConstants.DataType}
GROUP BY
o.{OutboxConstants.BusinessDate},
o.{OutboxConstants.CreatedTime}
ORDER BY o.{OutboxConstants.BusinessDate} LIMIT 1";

			return QueryRecordAsync(commandText, command =>
			{
				command.Parameters.AddWithValue(OutboxConstants.DataType, dataType.ToString());
			});
		}

		/// <summary>
		/// This method is not async, so a type with no mapping throws synchronously from
		/// GetProcessingOrder rather than returning a faulted task.
		/// </summary>
		public Task<OutboxRecord> GetNextRecordAsync(OutboxDataType dataType)
		{
			var processingOrder = GetProcessingOrder(dataType);

			switch(processingOrder)
			{
				case OutboxProcessingOrder.Fifo:
					return GetNextFifoRecordAsync(dataType);

				case OutboxProcessingOrder.Lifo:
					return GetNextLifoRecordAsync(dataType);

				default:
					throw new NotSupportedException(processingOrder.ToString());
			}

		}

		/// <summary>
		/// Composite uses newest-per-business-date selection, while Orders and PermissionOverride
		/// go oldest-first. A new OutboxDataType value must be mapped here or it throws
		/// NotSupportedException.
		/// </summary>
		public OutboxProcessingOrder GetProcessingOrder(OutboxDataType dataType)
		{
			switch (dataType)
			{
				case OutboxDataType.Composite:
					return OutboxProcessingOrder.Lifo;

				case OutboxDataType.Orders:
				case OutboxDataType.PermissionOverride:
					return OutboxProcessingOrder.Fifo;

				default:
					throw new NotSupportedException(dataType.ToString());
			}
		}

		public async Task InsertRecordAsync(OutboxRecord record)
		{
			if (record == null)
			{
				throw new ArgumentNullException(nameof(record));
			}

			var parameters = BuildCommandParameters(record);
			// Id is left out of the column list so SQLite assigns it. The passed record keeps its
			// original Id and is not given the new value.
			string commandText = $"INSERT INTO [{OutboxConstants.TableName}] ({OutboxConstants.BusinessDate}, {OutboxConstants.CreatedTime}, {OutboxConstants.Data}, {OutboxConstants.DataType}, {OutboxConstants.DataHash}, {OutboxConstants.SentTime}) VALUES (@{OutboxConstants.BusinessDate}, @{OutboxConstants.CreatedTime}, @{OutboxConstants.Data}, @{OutboxConstants.DataType}, @{OutboxConstants.DataHash}, @{OutboxConstants.SentTime})";

			using (var connection = _connectionFactory.Create())
			{
				// The connection is never opened here, because Dapper opens a closed connection
				// for the call and closes it afterwards.
				var command = new CommandDefinition(commandText, parameters);
				await connection.ExecuteAsync(command).ConfigureAwait(false);
			}
		}

		public async Task MarkRecordSentAsync(long recordId, DateTimeOffset sentTime)
		{
			var parameters = new
			{
				SentTime = sentTime.ToString("O"),
				Id = recordId
			};

			// Sets only the sent time, matched by ID. An ID with no row changes nothing and raises
			// no error, since the affected count is ignored.
			string commandText = $"UPDATE [{OutboxConstants.TableName}] SET {OutboxConstants.SentTime} = @{OutboxConstants.SentTime} WHERE {OutboxConstants.Id} = @{OutboxConstants.Id}";

			using (var connection = _connectionFactory.Create())
			{
				var command = new CommandDefinition(commandText, parameters);
				await connection.ExecuteAsync(command).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Opens a fresh connection, lets the caller add parameters, and maps only the first row.
		/// Returns null when the query yields no row.
		/// </summary>
		private async Task<OutboxRecord> QueryRecordAsync(string commandText, Action<SQLiteCommand> configureCommand = null)
		{
			using (var connection = _connectionFactory.Create())
			using (var command = connection.CreateCommand())
			{
				await connection.OpenAsync().ConfigureAwait(false);

				command.CommandText = commandText;
				configureCommand?.Invoke(command);

				using (var reader = await command.ExecuteReaderAsync(System.Data.CommandBehavior.SingleRow).ConfigureAwait(false))
				{
					if (!await reader.ReadAsync().ConfigureAwait(false))
					{
						return null;
					}

					return ReadRecord(reader);
				}
			}
		}

		/// <summary>
		/// Reverses BuildCommandParameters. The casts expect BusinessDate as a DateTime, which the
		/// provider returns for the DATE column, and Id as a 64-bit integer. A DataType name not in
		/// the enum makes Enum.Parse throw.
		/// </summary>
		private OutboxRecord ReadRecord(DbDataReader reader)
		{
			var record = new OutboxRecord
			{
				BusinessDate = (DateTime)reader[OutboxConstants.BusinessDate],
				CreatedTime = DateTimeOffset.Parse((string)reader[OutboxConstants.CreatedTime]),
				Data = (string)reader[OutboxConstants.Data],
				DataHash = (string)reader[OutboxConstants.DataHash],
				DataType = (OutboxDataType)Enum.Parse(typeof(OutboxDataType), (string)reader[OutboxConstants.DataType]),
				Id = (long)reader[OutboxConstants.Id]
			};

			// A NULL sent time reads as DBNull and leaves SentTime null, so the record counts as
			// pending.
			if (reader[OutboxConstants.SentTime] != DBNull.Value)
			{
				record.SentTime = DateTimeOffset.Parse((string)reader[OutboxConstants.SentTime]);
			}

			return record;
		}

		public async Task UpdateRecordAsync(OutboxRecord record)
		{
			if (record == null)
			{
				throw new ArgumentNullException(nameof(record));
			}

			// Zero is the default Id of a new OutboxRecord, and no AUTOINCREMENT row, which starts
			// at 1, can have it.
			if (record.Id == 0)
			{
				throw new ArgumentException("ID is required for upsert.", nameof(record));
			}

			var parameters = BuildCommandParameters(record);
			// Overwrites every column from the record, clearing SentTime when it is null, so
			// callers must pass a fully populated record.
			string commandText = $"UPDATE [{OutboxConstants.TableName}] SET {OutboxConstants.BusinessDate} = @{OutboxConstants.BusinessDate}, {OutboxConstants.CreatedTime} = @{OutboxConstants.CreatedTime}, {OutboxConstants.Data} = @{OutboxConstants.Data}, {OutboxConstants.DataHash} = @{OutboxConstants.DataHash}, {OutboxConstants.DataType} = @{OutboxConstants.DataType}, {OutboxConstants.SentTime} = @{OutboxConstants.SentTime} WHERE {OutboxConstants.Id} = @{OutboxConstants.Id}";

			using (var connection = _connectionFactory.Create())
			{
				var command = new CommandDefinition(commandText, parameters);
				await connection.ExecuteAsync(command).ConfigureAwait(false);
			}
		}
	}
}
