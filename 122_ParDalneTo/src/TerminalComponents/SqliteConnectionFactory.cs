using System;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    internal class SqliteConnectionFactory : ISqliteConnectionFactory
    {
        private readonly string _connectionString;

        public SqliteConnectionFactory(IOptions<SqliteConnectionFactoryOptions> options)
        {
            _connectionString = (options?.Value ?? throw new ArgumentNullException(nameof(options))).ConnectionString!;
        }

        /// <summary>
        /// A new unopened connection each call; the caller opens and disposes it.
        /// </summary>
        public SqliteConnection CreateConnection()
        {
            return new SqliteConnection(_connectionString);
        }
    }
}
