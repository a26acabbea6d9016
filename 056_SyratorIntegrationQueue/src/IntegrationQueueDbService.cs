/*
 * Stores outbound HTTP requests as rows of a SQLite Queue table in a file beside the executing
 * assembly, and tracks their delivery state. Construction creates the table when it is missing.
 * AddItem inserts a row as unprocessed with zero attempts, and GetItemsToProcess returns the rows
 * that are due and under their retry limit. The processor then records each outcome with
 * SetItemAsProcessed or SetItemAsFailed. Every public method gets its own connection from
 * GetConnection and disposes it, so calls share no connection state.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Syrator.Integration.Queue.Interfaces;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace Syrator.Integration.Queue
{
    public class IntegrationQueueDbService : IIntegrationQueueDbService
    {
        private const string DBName = "IntegrationQueue.db";

        /// <summary>
        /// Checks sqlite_master for the Queue table and creates it only when absent, so an existing
        /// table and its rows are kept as they are.
        /// </summary>
        public IntegrationQueueDbService()
        {
            var connection = GetConnection();
            if (!TableExists(connection, "Queue"))
            {
                CreateTable(connection);
            }
        }

        /// <summary>
        /// CreatedDateTimeUtc is taken from the current time rather than the item, and IsProcessed
        /// and NumberOfAttempts are written as literal zeros. Headers are stored as JSON produced
        /// from HeadersItems. Returns true when exactly one row was inserted.
        /// </summary>
        public bool AddItem(QueueItem item)
        {
            const string insertSql = @"INSERT INTO Queue (Url, Payload, HttpVerb, MaxRetries, ProcessDateTimeUtc, CreatedDateTimeUtc, ExpectContinue, TimeoutInSeconds, HeadersJson, DelayInMinutesAfterFailure, Type, IsProcessed, NumberOfAttempts)
                   VALUES (@Url, @Payload, @HttpVerb, @MaxRetries, @ProcessDateTimeUtc, @CreatedDateTimeUtc, @ExpectContinue, @TimeoutInSeconds, @HeadersJson, @DelayInMinutesAfterFailure, @Type, 0, 0)";

            using (var connection = GetConnection())
            {
                connection.Open();
                return connection.Execute(insertSql, new
                {
                    item.Url,
                    item.Payload,
                    item.HttpVerb,
                    item.MaxRetries,
                    item.ProcessDateTimeUtc,
                    CreatedDateTimeUtc = DateTime.UtcNow,
                    item.ExpectContinue,
                    item.TimeoutInSeconds,
                    HeadersJson = JsonConvert.SerializeObject(item.HeadersItems),
                    item.DelayInMinutesAfterFailure,
                    item.Type,
                    item.NumberOfAttempts
                }) == 1;
            }
        }

        /// <summary>
        /// Dates are stored as TEXT. Column names match QueueItem properties, including
        /// ProcessedTimeDateUtc, so that Dapper can map SELECT * rows back onto QueueItem.
        /// </summary>
        private void CreateTable(IDbConnection connection)
        {
            connection.Execute(@"
                CREATE TABLE Queue(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT,
                    CreatedDateTimeUtc TEXT NOT NULL,
                    ProcessedTimeDateUtc TEXT,
                    ProcessDateTimeUtc TEXT ,
                    IsProcessed INTEGER NOT NULL,
                    MaxRetries INTEGER,
                    NumberOfAttempts INTEGER,
                    ExpectContinue INTEGER,
                    Url TEXT NOT NULL,
                    HttpVerb TEXT NOT NULL,
                    Payload TEXT NOT NULL,
                    DelayInMinutesAfterFailure INT,
                    HeadersJson TEXT,
                    Type TEXT,
                    TimeoutInSeconds INTEGER
                )");
        }

        /// <summary>
        /// A row is due when its ProcessDateTimeUtc is not after now, it is unprocessed and it has
        /// attempts left; for example, with MaxRetries 3 it is returned at 0, 1 or 2 attempts but
        /// not at 3. Comparisons with NULL are never true in SQL, so rows with a NULL date,
        /// MaxRetries or NumberOfAttempts are never returned.
        /// </summary>
        public List<QueueItem> GetItemsToProcess()
        {
            using (var connection = GetConnection())
            {
                connection.Open();
                return connection.Query<QueueItem>(
                    "SELECT * FROM Queue WHERE ProcessDateTimeUtc <= @Now AND IsProcessed = 0 AND NumberOfAttempts < MaxRetries",
                    new { Now = DateTime.UtcNow }).AsList();
            }
        }
        
        /// <summary>
        /// Returns false when no row has this id.
        /// </summary>
        public bool SetItemAsProcessed(int id)
        {
            using (var connection = GetConnection())
            {
                connection.Open();
                return connection.Execute("UPDATE Queue SET IsProcessed = 1, ProcessedTimeDateUtc = @Now WHERE Id = @Id", new { Now = DateTime.UtcNow, Id = id }) == 1;
            }
        }

        public bool SetItemAsFailed(int id)
        {
            using (var connection = GetConnection())
            {
                connection.Open();
                // QuerySingle throws when no row matches the id, so an unknown id surfaces as an
                // exception rather than false.
                var item = connection.QuerySingle<QueueItem>("SELECT * FROM Queue WHERE Id = @Id", new { Id = id });

                // If either nullable count is null, the lifted comparison is false and the method
                // returns false without updating.
                if (item.NumberOfAttempts < item.MaxRetries)
                {
                    // With MaxRetries 3 and a 5-minute delay, attempts 0 and 1 each move to the
                    // next count and push the due time to now plus 5 minutes. At attempt 2 the
                    // count becomes 3 and the due time is left unchanged, because
                    // GetItemsToProcess will exclude the row from then on.
                    var newProcessDateTime = item.NumberOfAttempts + 1 == item.MaxRetries ? item.ProcessDateTimeUtc : (DateTime?) DateTime.UtcNow.AddMinutes(item.DelayInMinutesAfterFailure);
                    return connection.Execute(
                        "UPDATE Queue SET NumberOfAttempts = NumberOfAttempts + 1, ProcessDateTimeUtc = @ProcessDateTimeUtc WHERE Id = @Id",
                        new
                        {
                            Id = id,
                            ProcessDateTimeUtc = newProcessDateTime
                        }) == 1;
                }


                // The retry limit was already reached, so nothing is changed.
                return false;
            }
        }

        /// <summary>
        /// Returns a new, already opened connection; the caller owns it and must dispose it.
        /// </summary>
        private IDbConnection GetConnection()
        {
            var connectionString = GetConnectionString();
            var connection = new SqliteConnection(connectionString);
            if (connection.State == ConnectionState.Open)
            {
                return connection;
            }

            if (connection != null && connection.State == ConnectionState.Broken)
            {
                connection.Close();
            }

            connection = new SqliteConnection(connectionString);
            connection.Open();

            return connection;
        }

        private string GetDatabasePath()
        {
            // Uses the directory of the executing assembly's main module, so every service
            // instance in the process reads and writes the same database file.
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            return Path.Combine(path, DBName);
        }

        private string GetConnectionString()
        {
            // ReadWriteCreate makes SQLite create the database file on first open if it does not
            // exist.
            return new SqliteConnectionStringBuilder($"Data Source={GetDatabasePath()};") { Mode = SqliteOpenMode.ReadWriteCreate }.ToString();
        }

        /// <summary>
        /// ExecuteScalar yields null when sqlite_master has no table entry with this exact name.
        /// </summary>
        private bool TableExists(IDbConnection connection, string tableName)
        {
            return connection.ExecuteScalar<string>("SELECT name FROM sqlite_master WHERE type='table' AND name=@TableName",
                new { TableName = tableName }) != null;
        }
    }
}
