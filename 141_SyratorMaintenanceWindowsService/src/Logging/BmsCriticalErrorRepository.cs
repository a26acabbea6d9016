/*
 * Stores critical error texts in a SQLite table and reads them back as CriticalError objects. Each
 * method gets a new connection from the injected factory and disposes it before returning, so
 * calls share no state beyond the table name. CreateAsync returns the new row's id, which
 * DeleteAsync accepts to remove that row. GetAllAsync and GetLimitedAsync turn each row's Id and
 * Error columns into a CriticalError.
 */
namespace Syrator.Maintenance.WindowsService.Logging
{
    using Syrator.InStore.Logging.ErrorReporting.Persistence;
    using Syrator.Maintenance.WindowsService.Persistence;
    using ISqliteConnectionFactory = Syrator.Maintenance.WindowsService.Persistence.ISqliteConnectionFactory;
    using Dapper;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Threading.Tasks;

    public class BmsCriticalErrorRepository : ICriticalErrorRepository
    {
        /// <summary>
        /// Joined, inside square brackets, into every statement below, so all four methods address
        /// the same table.
        /// </summary>
        public static string TableName = "CriticalError";
        private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

        public BmsCriticalErrorRepository(ISqliteConnectionFactory sqliteConnectionFactory)
        {
            // A missing factory fails here instead of at the first query.
            _sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
        }

        public async Task<int> CreateAsync(string error)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                // Opened explicitly so the insert and the id read after it run on one open
                // connection.
                connection.Open();
                try
                {
                    var sql = $@"INSERT INTO [" + TableName + "] (Error) VALUES (@Error)";
                    CommandDefinition command = new CommandDefinition(sql, new { Error = error });
                    await connection.ExecuteAsync(command).ConfigureAwait(false);
                    // LastInsertRowId is the rowid SQLite gave this connection's latest insert,
                    // narrowed to int for the caller.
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
                var sql = $@"DELETE FROM [" + TableName + "] WHERE Id = @Id";
                var command = new CommandDefinition(sql, new { Id = id });
                // Dapper opens the closed connection for this call; an id with no row deletes
                // nothing and raises nothing.
                await connection.ExecuteAsync(command).ConfigureAwait(false);
            }
        }

        public async Task<List<CriticalError>> GetAllAsync(DateTimeOffset? modifiedSince = null)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                CommandDefinition command;
                if (modifiedSince.HasValue == true)
                {
                    // DateTime drops the offset, so 10:00 +02:00 is compared with Modified as a
                    // plain 10:00.
                    command = new CommandDefinition(
                                  $"SELECT * FROM [" + TableName + "] WHERE Modified >= @Modified",
                                  new { Modified = modifiedSince.Value.DateTime });
                }
                else
                {
                    command = new CommandDefinition($"SELECT * FROM [" + TableName + "]");
                }

                var errors = new List<CriticalError>();
                foreach (var row in await connection.QueryAsync(command).ConfigureAwait(false))
                {
                    var id = (int)row.Id;
                    var error = (string)row.Error;
                    errors.Add(new CriticalError(id, error));
                }

                return errors;
            }
        }

        /// <summary>
        /// The oldest stored errors, at most limit of them.
        /// </summary>
        public async Task<List<CriticalError>> GetLimitedAsync(int limit)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                // Ascending Id puts the earliest inserts first: with ids 5, 2, 9 and 7 and a limit
                // of 3, rows 2, 5 and 7 come back; a limit of 0 gives an empty list.
                var command = new CommandDefinition($"SELECT * FROM [" + TableName + "] ORDER BY Id LIMIT @Limit", new { Limit = limit });

                var errors = new List<CriticalError>();
                foreach (var row in await connection.QueryAsync(command).ConfigureAwait(false))
                {
                    errors.Add(new CriticalError((int)row.Id, (string)row.Error));
                }

                return errors;
            }
        }
    }
}
