/*
 * Hands out one shared connection to the SQLite journal database named in the options, reusing it
 * while it is open. It reopens the connection when it has never been created or is in any state
 * other than Open.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using Pos.Register.Data.Schema;
using System;
using System.Data;

namespace Pos.Register.Data.DataAccess
{
    public class JournalEventLogConnectionFactory : IJournalEventLogConnectionFactory
    {
        private readonly JournalEventLogOptions _options;
        private SqliteConnection _connection;

        public JournalEventLogConnectionFactory(IOptions<JournalEventLogOptions> options)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
        }

        public IDbConnection Create()
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
            {
                // Only a Broken connection is closed before being replaced. A Closed one is simply
                // dropped and a new instance is created.
                if (_connection?.State == ConnectionState.Broken)
                {
                    _connection.Close();
                }

                // The file path is resolved through EncryptedSqlite.DataSource from the configured
                // name. ReadWriteCreate creates the file if it does not exist.
                var connStr = new SqliteConnectionStringBuilder("Data Source=" + EncryptedSqlite.DataSource(_options.DatabaseName))
                {
                    Mode = SqliteOpenMode.ReadWriteCreate,
                    Password = Schema.Constants.Password
                }.ToString();

                _connection = new SqliteConnection(connStr);
                _connection.Open();
            }

            // Every caller receives the same instance. If one caller closes or disposes it, the
            // next Create opens a new one.
            return _connection;
        }
    }
}
