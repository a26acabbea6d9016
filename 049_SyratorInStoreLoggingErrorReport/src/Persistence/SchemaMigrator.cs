/*
 * Creates the critical-error table in SQLite when it is absent. It opens a connection from the
 * injected factory and runs the table definition through Dapper. The table name comes from
 * CriticalErrorRepository.TableName.
 */
using System;
using System.Threading.Tasks;
using Dapper;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public class SchemaMigrator : ISchemaMigrator
    {
        private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

        public SchemaMigrator(
            ISqliteConnectionFactory sqliteConnectionFactory
        )
        {
            // A null factory fails here at construction rather than on the first migration call.
            _sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
        }

        public async Task EnsureSchemaIsCurrentAsync()
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                await connection.OpenAsync().ConfigureAwait(false);
                // Because of IF NOT EXISTS, repeated calls do nothing once the table exists, and
                // column changes are not applied to an existing table.
                await connection.ExecuteAsync(new CommandDefinition(@"
                CREATE TABLE IF NOT EXISTS [" + CriticalErrorRepository.TableName + @"] (
	                [Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
	                , [Error] TEXT NOT NULL
                    , [Modified] TIMESTAMP DEFAULT CURRENT_TIMESTAMP
                )")).ConfigureAwait(false);
            }
        }
    }
}
