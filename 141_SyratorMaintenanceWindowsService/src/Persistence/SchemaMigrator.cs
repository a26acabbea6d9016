/*
 * Creates the two tables the repositories use, if they are absent, on one opened connection. Both
 * tables have the same shape: an autoincrement Id, a non-null text payload and a Modified
 * timestamp that defaults to the insert time. Because of IF NOT EXISTS, running this at every
 * start leaves existing tables and their rows unchanged.
 */
using System;
using System.Data.SQLite;
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Logging;
using Dapper;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    public class SchemaMigrator : ISchemaMigrator
    {
        private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

        public SchemaMigrator(ISqliteConnectionFactory sqliteConnectionFactory)
        {
            _sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
        }

        public async Task EnsureSchemaIsCurrentAsync()
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                await connection.OpenAsync();

                await connection.ExecuteAsync($"CREATE TABLE IF NOT EXISTS [{BmsCriticalErrorRepository.TableName}] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Error] TEXT NOT NULL, [Modified] TIMESTAMP DEFAULT CURRENT_TIMESTAMP)").ConfigureAwait(false);

                await connection.ExecuteAsync($"CREATE TABLE IF NOT EXISTS [{ConfigurationRepository.TableName}] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Data] TEXT NOT NULL, [Modified] TIMESTAMP DEFAULT CURRENT_TIMESTAMP)");
            }
        }
    }
}
