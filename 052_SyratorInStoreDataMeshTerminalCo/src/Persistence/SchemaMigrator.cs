/*
 * Creates the Outbox table on the configured SQLite database when it is absent, using the column
 * names shared with the repository. Id autoincrements, BusinessDate is a DATE column, and created
 * and sent times are stored as text, where only SentTime may be NULL.
 */
using System;
using System.Threading.Tasks;
using Dapper;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	/// <inheritdoc cref="ISchemaMigrator"/>
	public class SchemaMigrator : ISchemaMigrator
	{
		private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

		public SchemaMigrator(ISqliteConnectionFactory sqliteConnectionFactory)
		{
			_sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
		}

		public async Task EnsureSchemaIsCurrentAsync()
		{
			// IF NOT EXISTS makes repeated calls harmless. An existing table is left as it is, so
			// a column change here does not reach a table that was already created.
			string commandText = $"CREATE TABLE IF NOT EXISTS [{OutboxConstants.TableName}] ([{OutboxConstants.Id}] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,[{OutboxConstants.BusinessDate}] DATE NOT NULL,[{OutboxConstants.CreatedTime}] NVARCHAR(40) NOT NULL,[{OutboxConstants.Data}] TEXT NOT NULL,[{OutboxConstants.DataType}] NVARCHAR(100) NOT NULL,[{OutboxConstants.DataHash}] NVARCHAR(100) NOT NULL,[{OutboxConstants.SentTime}] NVARCHAR(40) NULL)";

			// Create outbox table if it doesn't already exist.
			using (var connection = _sqliteConnectionFactory.Create())
			{
				await connection.OpenAsync().ConfigureAwait(false);

				await connection.ExecuteAsync(new CommandDefinition(commandText)).ConfigureAwait(false);
			}
		}
	}
}
