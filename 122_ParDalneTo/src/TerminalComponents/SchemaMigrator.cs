/*
 * Brings the SQLite outbox database to its expected schema by running one batch of CREATE TABLE IF
 * NOT EXISTS statements on a fresh connection. Repeated calls change nothing once the tables
 * exist, and an existing table keeps its columns and keys as they are.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Creates the outbox tables that are missing. The unique keys are the ones the repository's
    /// upserts name in their ON CONFLICT clauses.
    /// </summary>
    internal class SchemaMigrator : ISchemaMigrator
    {
        private const int LogEventId = LogEventIds.SchemaMigrator;

        /// <summary>
        /// Five tables: orders and nonOrders hold outgoing data with a UNIQUE key over identity,
        /// business date and hash, so identical content for the same identity and date conflicts;
        /// orderEvents is unique per order, time and event type; the two tracking tables hold one
        /// row per business date, or per type and business date.
        /// </summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS orders (id TEXT NOT NULL PRIMARY KEY, orderId INTEGER NOT NULL, businessDate TEXT NOT NULL, " +
            "orderModifiedTime TEXT NOT NULL, orderData BLOB NOT NULL, orderDataHash TEXT NOT NULL, UNIQUE (orderId, businessDate, orderDataHash));\n" +
            "CREATE TABLE IF NOT EXISTS orderEvents (id TEXT NOT NULL PRIMARY KEY, orderId INTEGER NOT NULL, eventType TEXT NOT NULL, " +
            "eventTime TEXT NOT NULL, UNIQUE (orderId, eventTime, eventType));\n" +
            "CREATE TABLE IF NOT EXISTS ordersTracking (businessDate TEXT NOT NULL PRIMARY KEY, lastEffectiveModifiedTime TEXT NOT NULL, updatedTime TEXT NOT NULL);\n" +
            "CREATE TABLE IF NOT EXISTS nonOrders (id TEXT NOT NULL PRIMARY KEY, type TEXT NOT NULL, businessDate TEXT NOT NULL, " +
            "createdTime TEXT NOT NULL, data BLOB NOT NULL, hash TEXT NOT NULL, UNIQUE (type, businessDate, hash));\n" +
            "CREATE TABLE IF NOT EXISTS nonOrdersTracking (type TEXT NOT NULL, businessDate TEXT NOT NULL, hash TEXT NOT NULL, " +
            "updatedTime TEXT NOT NULL, PRIMARY KEY (type, businessDate));";

        private readonly ISqliteConnectionFactory _connectionFactory;
        private readonly ILogger<SchemaMigrator> _logger;

        public SchemaMigrator(ISqliteConnectionFactory connectionFactory, ILogger<SchemaMigrator> logger)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void EnsureSchemaIsCurrent()
        {
            // Each call opens and disposes its own connection from the factory; nothing is kept
            // between calls.
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = Schema;
            // All statements of the batch run in order, and the log line is written only if none
            // threw.
            command.ExecuteNonQuery();
            _logger.LogInformation(LogEventId, "Data Feed outbox schema is current.");
        }
    }
}
