/*
 * Runs the data-mesh outbox's repository and services against a SQLite file created for each test
 * and migrated in the constructor. Records are inserted through OutboxRepository.
 * OutboxQueryService picks the next record to send and OutboxCommandService marks it sent; calling
 * them in that order until the query returns null drains the outbox. The other tests check which
 * composite snapshot is chosen, and how a record is found and purged by its business day.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Syrator.InStoreDataMesh.TerminalComponents.Persistence;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>The data-mesh outbox (052) on SQLite: records go in, come out by type and order, and are marked sent.</summary>
    public class DataMeshOutboxTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own database file.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), "outbox-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly OutboxRepository _repository;

        public DataMeshOutboxTests()
        {
            var factory = new SqliteConnectionFactory(Options.Create(new SqliteConnectionFactoryOptions { ConnectionString = "Data Source=" + _database }));
            // The schema is migrated synchronously, since a constructor cannot await.
            new SchemaMigrator(factory).EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
            _repository = new OutboxRepository(factory);
        }

        public void Dispose()
        {
            // Collecting garbage and running finalizers lets connections that are not yet
            // finalized release the file before it is deleted.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(_database);
        }

        /// <summary>
        /// Every record shares one business date and is hashed from its data; minutesAgo sets how
        /// far back its time lies, which decides the sending order.
        /// </summary>
        private static OutboxRecord Record(OutboxDataType type, string data, int minutesAgo) =>
            new OutboxRecord(new DateTime(2026, 12, 1), type, data, data.GetHashCode().ToString(), DateTimeOffset.UtcNow.AddMinutes(-minutesAgo));

        [Fact]
        public async Task RecordsAreSentOncePerTypeInTheirOrder()
        {
            await _repository.InsertRecordAsync(Record(OutboxDataType.Orders, "order 1", 10));
            await _repository.InsertRecordAsync(Record(OutboxDataType.Orders, "order 2", 5));
            await _repository.InsertRecordAsync(Record(OutboxDataType.PermissionOverride, "override", 7));

            var query = new OutboxQueryService(_repository, NullLogger<OutboxQueryService>.Instance);
            var command = new OutboxCommandService(_repository, SystemClock.Default, NullLogger<OutboxCommandService>.Instance);
            var sent = new System.Collections.Generic.List<string>();
            // Marking each record sent before the next query is what lets the loop end once
            // everything has been taken.
            for (OutboxRecord next; (next = await query.GetNextRecordAsync()) != null;)
            {
                sent.Add(next.Data);
                await command.MarkRecordSentAsync(next);
            }

            // Orders go oldest first; every record is taken exactly once.
            Assert.Equal(3, sent.Count);
            Assert.True(sent.IndexOf("order 1") < sent.IndexOf("order 2"));
            Assert.Contains("override", sent);
            // The most recent order record, order 2, has a sent time after the loop.
            Assert.NotNull((await _repository.GetMostRecentRecordAsync(OutboxDataType.Orders)).SentTime);
        }

        [Fact]
        public async Task OnlyTheLatestCompositeSnapshotOfADayIsSent()
        {
            await _repository.InsertRecordAsync(Record(OutboxDataType.Composite, "morning", 60));
            // Both snapshots belong to the same day; the one 1 minute old is newer than the one 60
            // minutes old.
            await _repository.InsertRecordAsync(Record(OutboxDataType.Composite, "noon", 1));

            Assert.Equal("noon", (await _repository.GetNextRecordAsync(OutboxDataType.Composite)).Data);
        }

        [Fact]
        public async Task ARecordIsKnownByItsDayTypeAndHashAndPurgedWithItsDay()
        {
            var record = Record(OutboxDataType.Orders, "order 9", 1);
            await _repository.InsertRecordAsync(record);
            Assert.True(await _repository.DoesRecordExistAsync(record.BusinessDate, OutboxDataType.Orders, record.DataHash));
            // The same day and hash under another type is not found, so the type is part of the
            // key.
            Assert.False(await _repository.DoesRecordExistAsync(record.BusinessDate, OutboxDataType.Composite, record.DataHash));

            // Deleting by business date removes that day's records.
            await _repository.DeleteRecordsAsync(record.BusinessDate);
            Assert.False(await _repository.DoesRecordExistAsync(record.BusinessDate, OutboxDataType.Orders, record.DataHash));
        }
    }
}
