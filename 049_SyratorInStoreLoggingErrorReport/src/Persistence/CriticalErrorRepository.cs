/*
 * Stores, lists and deletes critical error texts in a SQLite table through Dapper, taking a fresh
 * connection from the factory for each call so no connection is shared between callers.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public class CriticalErrorRepository : ICriticalErrorRepository
    {
        public static string TableName = "CriticalError";

        private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

        public CriticalErrorRepository(ISqliteConnectionFactory sqliteConnectionFactory)
        {
            _sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
        }

        public async Task<int> CreateAsync(string error)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                // Opening explicitly keeps one connection open across the insert and the read of
                // LastInsertRowId, which reports the id generated on that same connection.
                connection.Open();
                try
                {
                    await connection.ExecuteAsync($"INSERT INTO [{TableName}] (Error) VALUES (@Error)", new { Error = error }).ConfigureAwait(false);
                    return (int)connection.LastInsertRowId;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        public async Task DeleteAsync(int id)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                // Dapper opens the closed connection itself for the statement; deleting an id that
                // no longer exists affects no rows.
                await connection.ExecuteAsync($"DELETE FROM [{TableName}] WHERE Id = @Id", new { Id = id }).ConfigureAwait(false);
            }
        }

        public async Task<List<CriticalError>> GetLimitedAsync(int limit)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                var errors = new List<CriticalError>();
                // With limit 400 and 250 stored rows this yields 250 errors; the query has no
                // ORDER BY, so SQLite decides which rows come back.
                foreach (dynamic item in await connection.QueryAsync($"SELECT * FROM [{TableName}] LIMIT {limit}").ConfigureAwait(false))
                {
                    errors.Add(new CriticalError((int)item.Id, (string)item.Error));
                }

                return errors;
            }
        }
    }
}
