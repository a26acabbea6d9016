/*
 * Exercises the register's data files. The DI-wired journal event log writes events to an SQLite
 * file that is not plain, and purges events older than the configured number of days. The
 * key-value journal keeps only the current business date's events and tracks their processed
 * status. A key-value store reopened in a new manager after its pool is cleared still holds what
 * was written. Each test instance derives its file names from one temporary path and removes them,
 * clearing connection pools first so the files are not held open.
 */
using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.State.Data;
using Pos.State.Events;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's journal event log (162) on its password-protected SQLite file, as AddDataAccessServices wires it.</summary>
    public class RegisterDataTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own file name.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), "journal-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            // Pooled connections would keep the file open; clearing them lets File.Delete remove
            // it.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(_database);
        }

        [Fact]
        public void JournalEventsAreWrittenAndStaleDaysPurged()
        {
            var provider = new ServiceCollection().AddLogging().AddDataAccessServices()
                .Configure<JournalEventLogOptions>(o => { o.DatabaseName = _database; o.NumberDaysToStore = 30; })
                .BuildServiceProvider();
            // The schema must be made current before the repository writes.
            provider.GetRequiredService<IJournalEventLogSchemaManager>().EnsureSchemaIsCurrent();
            var repository = provider.GetRequiredService<IJournalEventLogRepository>();

            // Two events differ in business date, sequence and amount: today with sequence 41 and
            // 120, and forty days back with sequence 9 and 80.
            repository.AddJournalEvent(new SkimCashEvent(5, 2, DateTime.Now, 120m, 7) { BusinessDate = DateTime.Today, Source = 3, Sequence = 41 }, JournalEntryStatus.Processed);
            repository.AddJournalEvent(new SkimCashEvent(5, 2, DateTime.Now, 80m, 7) { BusinessDate = DateTime.Today.AddDays(-40), Source = 3, Sequence = 9 }, JournalEntryStatus.Processed);
            // Removes the forty-day-old event, since 40 is more than the 30 days kept.
            repository.ClearStaleJournalEvents();

            var command = provider.GetRequiredService<IJournalEventLogConnectionFactory>().Create().CreateCommand();
            command.CommandText = "SELECT SourceSequence, Type, EventJson FROM JournalEventLogs";
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                // Only sequence 41 is left; the type column holds the event's name and the JSON
                // holds its amount of 120.
                Assert.Equal(41L, reader.GetInt64(0));
                Assert.Equal(nameof(Event.SkimCash), reader.GetString(1));
                Assert.Contains("120", reader.GetString(2));
                Assert.False(reader.Read());
            }
            // A plain SQLite file starts with the 15-byte header "SQLite format 3"; a different
            // start shows the file is not stored in plain form.
            Assert.NotEqual("SQLite format 3", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(_database), 0, 15));
        }

        [Fact]
        public void TheStateJournalKeepsTheLastBusinessDayAndItsUnprocessedEvents()
        {
            // The store is named after the temp file's name without extension, and its file lives
            // where GetDatabaseFilePath says, not at _database, so it is deleted explicitly at the
            // end.
            var schema = new RegisterKeyValueSchemaManager(Microsoft.Extensions.Logging.Abstractions.NullLogger<IKeyValueSchemaManager>.Instance, Path.GetFileNameWithoutExtension(_database));
            schema.Initialize();
            var journal = new Pos.Register.Data.DataAccess.Repositories.JournalRepository(schema, Guid.NewGuid(), Microsoft.Extensions.Logging.Abstractions.NullLogger<Pos.Common.Data.DataAccess.IRepository<int, string>>.Instance);

            // Yesterday's event is processed and today's is unprocessed, so there are unprocessed
            // events before the purge.
            journal.InsertJournal(new SkimCashEvent(5, 2, DateTime.Now, 80m, 7) { BusinessDate = DateTime.Today.AddDays(-1), Source = 3, Sequence = 9 }, JournalEntryStatus.Processed);
            journal.InsertJournal(new SkimCashEvent(5, 2, DateTime.Now, 120m, 7) { BusinessDate = DateTime.Today, Source = 3, Sequence = 41 }, JournalEntryStatus.UnProcessed);
            Assert.True(journal.HasUnprocessedEvents());
            // Leaves only today's event, which is why Assert.Single finds the 120 entry.
            journal.ClearPreviousBusinessDateEvents();

            var entry = Assert.Single(journal.GetJournal());
            Assert.Equal(120m, ((SkimCashEvent)entry.Event).Amount);
            // An entry is located by business date, source and sequence; the 1 is the count of
            // entries updated.
            Assert.Equal(1, journal.UpdateJournalEntryStatus(DateTime.Today, 3, 41, JournalEntryStatus.Processed));
            Assert.False(journal.HasUnprocessedEvents());
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(schema.GetDatabaseFilePath());
        }

        [Fact]
        public void PosRegisterDbOpensAgainInANewConnectionOnceThePoolIsCleared()
        {
            var name = Path.GetFileNameWithoutExtension(_database);
            var schema = new RegisterKeyValueSchemaManager(Microsoft.Extensions.Logging.Abstractions.NullLogger<IKeyValueSchemaManager>.Instance, name);
            schema.Initialize();
            new KeyValueRepository<string, RegisterConfiguration<string>, IRegisterKeyValueSchemaManager>(schema, Microsoft.Extensions.Logging.Abstractions.NullLogger<Pos.Common.Data.DataAccess.IRepository<string, RegisterConfiguration<string>>>.Instance)
                .Insert("Kept", new RegisterConfiguration<string>("value"));
            // Closing the connection and clearing the pools forces the next manager to open the
            // file afresh rather than reuse a pooled connection.
            schema.GetConnection().Close();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();

            // As the register's next start opens it.
            var next = new RegisterKeyValueSchemaManager(Microsoft.Extensions.Logging.Abstractions.NullLogger<IKeyValueSchemaManager>.Instance, name);
            next.Initialize();
            Assert.Equal("value", new KeyValueRepository<string, RegisterConfiguration<string>, IRegisterKeyValueSchemaManager>(next,
                Microsoft.Extensions.Logging.Abstractions.NullLogger<Pos.Common.Data.DataAccess.IRepository<string, RegisterConfiguration<string>>>.Instance).GetById("Kept").Value);
            File.Delete(next.GetDatabaseFilePath());
        }
    }
}
