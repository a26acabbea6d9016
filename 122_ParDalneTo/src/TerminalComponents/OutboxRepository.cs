/*
 * Persists an outbox of order snapshots, order events and non-order payloads in SQLite, along with
 * tracking tables that keep the last hash per type and business date and the last effective
 * modified time per business date. Each public method takes a fresh connection from the injected
 * factory and disposes it. The private overloads accept a connection so that several writes can
 * share one transaction. Reads return the oldest rows first in capped batches, and callers then
 * remove the sent rows by id through the delete methods. Inserts settle duplicates with ON
 * CONFLICT clauses, and PurgeOldData drops everything at or before a business date.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Dapper;
using Microsoft.Data.Sqlite;

namespace Par.DalneTo.TerminalComponents
{
    internal class OutboxRepository : IOutboxRepository
    {
        /// <summary>
        /// These batch caps are used as the LIMIT in GetNonOrders and GetOrders, so each read
        /// returns at most this many rows, oldest first.
        /// </summary>
        private const int MaxNonOrders = 20;
        private const int MaxOrders = 100;
        /// <summary>
        /// A new connection is created on every call and disposed by the method that created it, so
        /// no connection is held between calls.
        /// </summary>
        private readonly ISqliteConnectionFactory _connectionFactory;

        [ExcludeFromCodeCoverage]
        public OutboxRepository(ISqliteConnectionFactory connectionFactory)
        {
            // A null factory fails here, at construction, instead of at the first query.
            _connectionFactory = connectionFactory ??
                                 throw new ArgumentNullException(nameof(connectionFactory));
        }

        public void DeleteNonOrder(Guid recordId)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            // The colon-prefixed parameter is bound by Dapper from the recordId property of the
            // anonymous object.
            const string statement = "DELETE FROM nonOrders WHERE id = :recordId";
            connection.Execute(statement, new {recordId});
        }

        public void DeleteNonOrders(IReadOnlyList<Guid> recordIds)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            // GetIdList writes the ids into the SQL text as quoted literals instead of binding
            // them as parameters, so a single statement removes the whole batch.
            var statement = $"DELETE FROM nonOrders WHERE id IN ({GetIdList(recordIds)})";
            connection.Execute(statement);
        }

        public void DeleteOrder(Guid recordId)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            const string statement = "DELETE FROM orders WHERE id = :recordId";
            connection.Execute(statement, new {recordId});
        }

        public void DeleteOrdersAndEvents(IReadOnlyList<Guid> orderRecordIds,
            IReadOnlyList<Guid> orderEventRecordIds)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            // Both deletes share this transaction, so a sent batch of orders and its events leave
            // the outbox together. If either statement throws, the transaction is disposed without
            // Commit and neither delete persists.
            using var transaction = connection.BeginTransaction();
            // An empty list skips its statement; if both lists are empty, the method commits an
            // empty transaction.
            if (orderRecordIds.Count > 0)
            {
                var ordersStatement = $"DELETE FROM orders WHERE id IN ({GetIdList(orderRecordIds)})";
                using var deleteOrdersCommand =
                    new SqliteCommand(ordersStatement, connection, transaction);
                deleteOrdersCommand.ExecuteNonQuery();
            }

            if (orderEventRecordIds.Count > 0)
            {
                var eventsStatement = $"DELETE FROM orderEvents WHERE id IN ({GetIdList(orderEventRecordIds)})";
                using var deleteOrderEventsCommand =
                    new SqliteCommand(eventsStatement, connection, transaction);
                deleteOrderEventsCommand.ExecuteNonQuery();
            }

            transaction.Commit();
        }

        public List<OrderEventRecord> GetEvents()
        {
            using var connection = _connectionFactory.CreateConnection();
            return GetEvents(connection);
        }

        private static List<OrderEventRecord> GetEvents(SqliteConnection connection,
            long[] orderIds = null)
        {
            // A null orderIds reads every event. Otherwise the numeric ids are joined into an IN
            // list, e.g. {5, 9} gives WHERE orderId IN (5,9).
            var sqlStatement = orderIds == null
                ? "SELECT id, orderId, eventType, eventTime FROM orderEvents"
                : "SELECT id, orderId, eventType, eventTime FROM orderEvents\n" +
                  $"WHERE orderId IN ({string.Join(",", orderIds)})";

            var orderEventRecords = new List<OrderEventRecord>();
            // The ordinals below follow the SELECT column order. eventTime is stored as text and
            // parsed back into a DateTimeOffset.
            using var dataReader = connection.ExecuteReader(sqlStatement);
            while (dataReader.Read())
            {
                var orderEventRecord = new OrderEventRecord
                {
                    Id = dataReader.GetGuid(0),
                    OrderId = dataReader.GetInt64(1),
                    EventType = dataReader.GetString(2),
                    EventTime = DateTimeOffset.Parse(dataReader.GetString(3))
                };
                orderEventRecords.Add(orderEventRecord);
            }

            return orderEventRecords;
        }

        private static string GetIdList(IEnumerable<Guid> ids)
        {
            // Each Guid becomes an uppercase quoted literal and the literals are joined with
            // commas, e.g. two ids give 'X','Y' where X and Y are the uppercase Guid strings. An
            // empty sequence gives an empty string.
            return string.Join(",",
                ids.Select(i => $"'{i.ToString().ToUpper()}'"));
        }

        public List<NonOrderRecord> GetNonOrders()
        {
            // Returns the MaxNonOrders oldest payloads by createdTime, so repeated
            // read-then-delete cycles drain the table in creation order.
            var sqlStatement = "SELECT id, type, businessDate, createdTime, data, hash\n" +
                               "FROM nonOrders\n" +
                               "ORDER BY createdTime ASC\n" +
                               $"LIMIT {MaxNonOrders}";

            var nonOrders = new List<NonOrderRecord>();
            using var connection = _connectionFactory.CreateConnection();
            using var dataReader = connection.ExecuteReader(sqlStatement);
            while (dataReader.Read())
            {
                var nonOrderRecord = new NonOrderRecord
                {
                    Id = dataReader.GetGuid(0),
                    Type = dataReader.GetString(1),
                    BusinessDate = dataReader.GetDateTime(2),
                    CreatedTime = DateTimeOffset.Parse(dataReader.GetString(3)),
                    Data = (byte[]) dataReader.GetValue(4),
                    Hash = dataReader.GetString(5)
                };
                nonOrders.Add(nonOrderRecord);
            }

            return nonOrders;
        }

        public List<NonOrderTrackingRecord> GetNonOrderTracking()
        {
            var trackings = new List<NonOrderTrackingRecord>();
            using var connection = _connectionFactory.CreateConnection();
            // Reads every tracking row with no limit. There is at most one row per type and
            // business date because of the conflict key used in UpsertNonOrder.
            using var dataReader =
                connection.ExecuteReader("SELECT type, businessDate, updatedTime, hash FROM nonOrdersTracking");
            while (dataReader.Read())
            {
                var trackingRecord = new NonOrderTrackingRecord
                {
                    Type = dataReader.GetString(0),
                    BusinessDate = dataReader.GetDateTime(1),
                    UpdatedTime = DateTimeOffset.Parse(dataReader.GetString(2)),
                    Hash = dataReader.GetString(3)
                };

                trackings.Add(trackingRecord);
            }

            return trackings;
        }

        public DateTimeOffset? GetOrdersLastEffectiveModifiedTime(DateTime businessDate)
        {
            using var connection = _connectionFactory.CreateConnection();
            // The query yields null when no ordersTracking row exists for the date, and the method
            // then returns a null DateTimeOffset. A stored value is parsed from its text form.
            var result = connection.QuerySingleOrDefault<string>(
                "SELECT lastEffectiveModifiedTime\nFROM ordersTracking\nWHERE businessDate = :businessDate",
                new {businessDate});

            return result != null
                ? DateTimeOffset.Parse(result)
                : default(DateTimeOffset?);
        }

        public List<OrderRecord> GetOrders()
        {
            using var connection = _connectionFactory.CreateConnection();
            return GetOrders(connection);
        }

        private static List<OrderRecord> GetOrders(SqliteConnection connection)
        {
            // Selects the MaxOrders oldest snapshots by orderModifiedTime. This cap also bounds
            // the event query in GetOrdersAndEvents.
            var sqlStatement = "SELECT id, orderId, businessDate, orderModifiedTime, orderData, orderDataHash\n" +
                               "FROM orders\n" +
                               "ORDER BY orderModifiedTime ASC\n" +
                               $"LIMIT {MaxOrders}";

            var orders = new List<OrderRecord>();
            using var dataReader = connection.ExecuteReader(sqlStatement);
            while (dataReader.Read())
            {
                var orderRecord = new OrderRecord
                {
                    Id = dataReader.GetGuid(0),
                    OrderId = dataReader.GetInt64(1),
                    BusinessDate = dataReader.GetDateTime(2),
                    OrderModifiedTime = DateTimeOffset.Parse(dataReader.GetString(3)),
                    OrderData = (byte[]) dataReader.GetValue(4),
                    OrderDataHash = dataReader.GetString(5)
                };
                orders.Add(orderRecord);
            }

            return orders;
        }

        public (List<OrderRecord> orders, List<OrderEventRecord> orderEvents) GetOrdersAndEvents()
        {
            using var connection = _connectionFactory.CreateConnection();
            // Events are read on the same connection and only for the orderIds in this batch, so
            // every returned event belongs to a returned order. An empty batch passes an empty
            // array, not null, so the filtered query form is still used.
            var orders = GetOrders(connection);
            var orderIds = orders.Select(i => i.OrderId).ToArray();
            var orderEvents = GetEvents(connection, orderIds);
            return (orders, orderEvents);
        }

        /// <summary>
        /// Returns true when the tracking row for the record's type and business date already holds
        /// the same hash. Returns false when there is no row or the hash differs. UpsertNonOrder
        /// returns early when this is true.
        /// </summary>
        private bool IsNonOrderDifferentFromLast(SqliteConnection connection, NonOrderRecord nonOrder)
        {
            const string statement = "SELECT hash FROM nonOrdersTracking " +
                                     "WHERE type = :type AND businessDate = :businessDate";
            var result = connection.QuerySingleOrDefault<string>(statement, new
            {
                type = nonOrder.Type,
                businessDate = nonOrder.BusinessDate
            });
            return result == nonOrder.Hash;
        }

        /// <summary>
        /// Removes rows from all five tables at or before maxBusinessDate. Each statement runs on
        /// its own, without a shared transaction.
        /// </summary>
        public void PurgeOldData(DateTime maxBusinessDate)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Execute("DELETE FROM nonOrders WHERE businessDate <= :maxBusinessDate",
                new {maxBusinessDate});
            connection.Execute("DELETE FROM nonOrdersTracking WHERE businessDate <= :maxBusinessDate",
                new {maxBusinessDate});
            connection.Execute("DELETE FROM orders WHERE businessDate <= :maxBusinessDate",
                new {maxBusinessDate});
            connection.Execute("DELETE FROM ordersTracking WHERE businessDate <= :maxBusinessDate",
                new {maxBusinessDate});
            // Events have a time instead of a business date, so the cutoff is the last second of
            // that day: business date D gives D at 23:59:59. The implicit
            // DateTime-to-DateTimeOffset conversion takes its offset from the value's Kind.
            DateTimeOffset maxEventTime = maxBusinessDate.Date.AddDays(1).AddSeconds(-1);
            connection.Execute("DELETE FROM orderEvents WHERE eventTime <= :maxEventTime",
                new {maxEventTime});
        }

        public void UpsertEvents(List<OrderEventRecord> events)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            UpsertEvents(connection, events);
        }

        private static void UpsertEvents(SqliteConnection connection, List<OrderEventRecord> events)
        {
            // Builds a single multi-row INSERT. Each row's parameters carry its index as a suffix
            // so that names stay unique within the one command.
            var eventsSqlStatement = new StringBuilder("INSERT INTO orderEvents " +
                                                       "(id, orderId, eventType, eventTime) " +
                                                       "VALUES ");
            using var command = connection.CreateCommand();
            for (var i = 0; i < events.Count; i++)
            {
                var record = events[i];
                command
                    .AddParameter($":id{i}", record.Id)
                    .AddParameter($":orderId{i}", record.OrderId, SqliteType.Integer)
                    .AddParameter($":eventType{i}", record.EventType)
                    .AddParameter($":eventTime{i}", record.EventTime);
                eventsSqlStatement.Append($"(:id{i}, :orderId{i}, :eventType{i}, :eventTime{i}) ");
                // Commas go only between rows, e.g. three events give (…0) ,(…1) ,(…2) followed by
                // the conflict clause.
                if (i < events.Count - 1)
                {
                    eventsSqlStatement.Append(",");
                }
            }

            // An event whose orderId, eventTime and eventType match a stored row is skipped, so
            // inserting the same events again adds no rows.
            eventsSqlStatement.Append("ON CONFLICT (orderId, eventTime, eventType) DO NOTHING");
            command.CommandText = eventsSqlStatement.ToString();
            command.ExecuteNonQuery();
        }

        public void UpsertNonOrder(NonOrderRecord nonOrder)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            // Skips every write when tracking already holds this hash for the type and business
            // date, so an unchanged payload is not queued again.
            if (IsNonOrderDifferentFromLast(connection, nonOrder))
            {
                return;
            }

            // The payload insert and the tracking upsert commit together, so a failure between
            // them cannot leave one written without the other.
            using var transaction = connection.BeginTransaction();
            using var nonOrdersCommand = connection.CreateCommand();
            nonOrdersCommand.CommandText =
                "INSERT INTO nonOrders (id, type, businessDate, createdTime, data, hash)\n" +
                "VALUES (:id, :type, :businessDate, :createdTime, :data, :hash)\n" +
                "ON CONFLICT (type, businessDate, hash) DO NOTHING";
            nonOrdersCommand
                .AddParameter("id", nonOrder.Id)
                .AddParameter("type", nonOrder.Type)
                .AddParameter("businessDate", nonOrder.BusinessDate)
                .AddParameter("createdTime", nonOrder.CreatedTime)
                .AddParameter("data", nonOrder.Data, SqliteType.Blob)
                .AddParameter("hash", nonOrder.Hash)
                .ExecuteNonQuery();

            using var trackingCommand = connection.CreateCommand();
            trackingCommand.CommandText =
                "INSERT INTO nonOrdersTracking (type, businessDate, hash, updatedTime)\n" +
                "VALUES (:type, :businessDate, :hash, :updatedTime)\n" +
                "ON CONFLICT (type, businessDate) DO UPDATE SET hash = :hash, updatedTime = :updatedTime";
            trackingCommand
                .AddParameter("type", nonOrder.Type)
                .AddParameter("businessDate", nonOrder.BusinessDate)
                .AddParameter("hash", nonOrder.Hash)
                .AddParameter("updatedTime", DateTimeOffset.UtcNow)
                .ExecuteNonQuery();

            transaction.Commit();
        }

        public void UpsertOrder(OrderRecord order, List<OrderEventRecord> events)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();

            // A single-row insert needs no transaction. When there are events, the order and its
            // events commit together, so the events are not stored without their order.
            if ((events == null) || (events.Count == 0))
            {
                UpsertOrders(connection, new[] {order});
            }
            else
            {
                using var transaction = connection.BeginTransaction();
                UpsertOrders(connection, new[] {order});
                UpsertEvents(connection, events);
                transaction.Commit();
            }
        }

        public void UpsertOrders(List<OrderRecord> orders, DateTime businessDate,
            DateTimeOffset effectiveLastModifiedTime)
        {
            using var connection = _connectionFactory.CreateConnection();
            connection.Open();
            // The snapshot batch and the tracking time for the business date are written
            // atomically, so the last effective modified time advances only together with the
            // orders it covers.
            using var transaction = connection.BeginTransaction();
            UpsertOrders(connection, orders);
            UpsertOrdersLastEffectiveModifiedTime(connection,
                businessDate,
                effectiveLastModifiedTime);
            transaction.Commit();
        }

        private static void UpsertOrders(SqliteConnection connection,
            IReadOnlyList<OrderRecord> orders)
        {
            var sb = new StringBuilder("INSERT INTO orders " +
                                       "(id, orderId, businessDate, orderModifiedTime, orderData, orderDataHash) " +
                                       "VALUES ");
            using var command = connection.CreateCommand();
            for (var i = 0; i < orders.Count; i++)
            {
                var record = orders[i];
                command
                    .AddParameter($":id{i}", record.Id)
                    .AddParameter($":orderId{i}", record.OrderId, SqliteType.Integer)
                    .AddParameter($":businessDate{i}", record.BusinessDate)
                    .AddParameter($":orderModifiedTime{i}", record.OrderModifiedTime)
                    .AddParameter($":orderData{i}", record.OrderData, SqliteType.Blob)
                    .AddParameter($":orderDataHash{i}", record.OrderDataHash);
                sb.Append(
                    $"(:id{i}, :orderId{i}, :businessDate{i}, :orderModifiedTime{i}, :orderData{i}, :orderDataHash{i}) ");
                if (i < orders.Count - 1)
                {
                    sb.Append(",");
                }
            }

            // A snapshot whose orderId, businessDate and orderDataHash match a stored row is
            // skipped, so only changed order data adds a row. One order can have several rows with
            // different hashes.
            sb.Append("ON CONFLICT (orderId, businessDate, orderDataHash) DO NOTHING");
            command.CommandText = sb.ToString();
            command.ExecuteNonQuery();
        }

        public void UpsertOrdersLastEffectiveModifiedTime(DateTime businessDate,
            DateTimeOffset lastEffectiveModifiedTime)
        {
            using var connection = _connectionFactory.CreateConnection();
            UpsertOrdersLastEffectiveModifiedTime(connection, businessDate, lastEffectiveModifiedTime);
        }

        private static void UpsertOrdersLastEffectiveModifiedTime(SqliteConnection connection,
            DateTime businessDate, DateTimeOffset lastEffectiveModifiedTime)
        {
            // Keeps one tracking row per business date. The first call inserts it, and later calls
            // overwrite lastEffectiveModifiedTime and stamp updatedTime in UTC.
            connection.Execute(
                "INSERT INTO ordersTracking (businessDate, lastEffectiveModifiedTime, updatedTime)\n" +
                "VALUES (:businessDate, :lastEffectiveModifiedTime, :updatedTime)\n" +
                "ON CONFLICT (businessDate) DO UPDATE SET lastEffectiveModifiedTime = :lastEffectiveModifiedTime, " +
                "updatedTime = :updatedTime",
                new
                {
                    businessDate,
                    lastEffectiveModifiedTime,
                    updatedTime = DateTimeOffset.UtcNow
                });
        }
    }
}
