/*
 * Reads and rewrites the local SQL Server CE Journal table. RetrieveAllMissingJournalEntries
 * selects the rows past a sequence position and maps each one through ReadJournalEntries, which
 * parses the stored XML event to fill in the fields it does not read from columns. SaveJournals
 * works inside a single transaction: it empties the table, inserts each given row, and maps each
 * row's new identity to that row. GetMaxJournalSequence returns the highest sequence for one
 * business date, or 0 when there is none.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Pos.Register.Interfaces.DataAccess;
using Pos.State.Persistence;

namespace Pos.Register.StateSynchronization.Repository
{
    public class JournalEntryRepository : IJournalEntryRepository
    {
        private readonly ILogger<IJournalEntryRepository> _logger;
        private readonly IClientInterface _clientInterface;

        public JournalEntryRepository(ILogger<IJournalEntryRepository> logger, IClientInterface clientInterface)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
        }

        /// <summary>
        /// The column ordinals must match the SELECT list in RetrieveAllMissingJournalEntries: Id,
        /// Sequence, Status, Source, SourceSequence, Modified, Created, Data.
        /// </summary>
        private JournalRow ReadJournalEntries(IDataRecord record)
        {
            var id = record.GetInt32(0);
            var sequence = record.GetInt32(1);
            var status = record.GetByte(2);
            var source = record.GetInt32(3);
            var sourceSequence = record.GetInt32(4);
            var modified = record.GetDateTime(5);
            var created = record.GetDateTime(6);
            var data = record.GetString(7);
            // EmployeeId, BusinessDate, Type, TerminalId and OrderId come from this parsed event
            // rather than from columns; the parser also receives the client's location id and the
            // row's source and source sequence.
            var baseEvent = StatePersister.ReadEventFromXml(data, _clientInterface.LocationId, source, sourceSequence);

            // SpecifyKind only relabels the stored Created and Modified values as UTC without
            // shifting the clock time, and Type holds the enum member's name.
            var result = new JournalRow
            {
                EmployeeId = baseEvent.EmployeeId,
                Sequence = sequence,
                Status = status,
                Source = source,
                SourceSequence = sourceSequence,
                BusinessDate = baseEvent.BusinessDate,
                Type = Enum.GetName(typeof(Event), baseEvent.Type),
                Data = data,
                TerminalId = baseEvent.TerminalId,
                Created = DateTime.SpecifyKind(created, DateTimeKind.Utc),
                Modified = DateTime.SpecifyKind(modified, DateTimeKind.Utc),
            };

            // Only order events carry an OrderId; for any other event the row keeps its default.
            if (baseEvent is IOrderEvent orderEvent)
            {
                result.OrderId = orderEvent.OrderId;
            }

            return result;
        }

        public IEnumerable<JournalRow> RetrieveAllMissingJournalEntries(IDataAccess dataAccess, int currentSequencePosition)
        {
            // Bad input is logged and answered with an empty sequence instead of an exception.
            if (dataAccess == null)
            {
               _logger.LogError("dataAccess was not set");
               return Enumerable.Empty<JournalRow>();
            }

            // Zero is accepted: position 0 returns every row with a positive Sequence, while
            // position 5 returns rows 6, 7 and onward in ascending order.
            if (currentSequencePosition < 0)
            {
               _logger.LogError("currentSequencePosition is not a valid value.");
               return Enumerable.Empty<JournalRow>();
            }

            var parameters = new List<SqlCeParameter>();
            var cmdText = $"SELECT Id, Sequence, Status, Source, SourceSequence, Modified, Created, Data FROM Journal WHERE Sequence > @SequencePosition ORDER BY Sequence ASC";
            parameters.Add(dataAccess.CreateParameter("@SequencePosition", currentSequencePosition, SqlDbType.Int));

            var missingJournalRows = dataAccess.ExecuteQuery(cmdText,parameters.ToArray(), ReadJournalEntries);

            _logger.LogInformation($"Retrieved {missingJournalRows.Count} journal entries that were missing from ISFS.");

            return missingJournalRows;
        }

        /// <summary>
        /// Returns the rows keyed by the identity that each one received on insert.
        /// </summary>
        public IDictionary<int, JournalRow> SaveJournals(IDataAccess dataAccess, IEnumerable<JournalRow> journalRows)
        {
            var result = new Dictionary<int, JournalRow>();
            // Empty input returns an empty dictionary before the transaction starts, so the
            // existing journal rows are left untouched.
            if (journalRows.Count() == 0)
            {
                _logger.LogInformation("No journals to update");
                return result;
            }

            using (var transaction = dataAccess.BeginTransaction())
            {
                // Deleting everything first means that after a commit, the table holds exactly the
                // rows that were passed in.
                ClearJournals(dataAccess);

                foreach (var journalRow in journalRows)
                {
                    Insert(dataAccess, journalRow);

                    // @@IDENTITY is read right after each insert, so it gives that row's new Id; a
                    // duplicate identity would make Add throw.
                    var identity = GetLastIdentity(dataAccess);

                    result.Add(identity, journalRow);
                }

                // Commit is reached only if the delete and every insert succeed.
                transaction.Commit();

                return result;
            }
        }

        private void ClearJournals(IDataAccess dataAccess)
        {
            const string cmdText = "DELETE FROM [Journal]";
            dataAccess.ExecuteNonQuery(cmdText, new SqlCeParameter[0]);
        }

        private void Insert(IDataAccess dataAccess, JournalRow journalRow)
        {
            const string cmdText = "INSERT INTO [Journal] (BusinessDate, Sequence, Status, Source, SourceSequence, Type, TerminalId, EmployeeId, OrderId, Data, Created, Modified) " +
                                   " VALUES (@businessDate, @sequence, @status, @source, @sourceSequence, @type, @terminalId, @employeeId, @orderId, @data, @created, @modified)";
            // Created and Modified are passed as their .DateTime, so only the clock value is
            // stored and the offset is dropped.
            var parameters = new[]
            {
                dataAccess.CreateParameter("@businessDate", journalRow.BusinessDate, SqlDbType.DateTime),
                dataAccess.CreateParameter("@sequence", journalRow.Sequence, SqlDbType.Int),
                dataAccess.CreateParameter("@status", journalRow.Status, SqlDbType.TinyInt),
                dataAccess.CreateParameter("@source", journalRow.Source, SqlDbType.Int),
                dataAccess.CreateParameter("@sourceSequence", journalRow.SourceSequence, SqlDbType.Int),
                dataAccess.CreateParameter("@type", journalRow.Type.ToString(), SqlDbType.NVarChar),
                dataAccess.CreateParameter("@terminalId", journalRow.TerminalId, SqlDbType.Int),
                dataAccess.CreateParameter("@employeeId", journalRow.EmployeeId, SqlDbType.Int),
                dataAccess.CreateParameter("@orderId", journalRow.OrderId, SqlDbType.BigInt),
                dataAccess.CreateParameter("@data", journalRow.Data, SqlDbType.NText),
                dataAccess.CreateParameter("@created", journalRow.Created.DateTime, SqlDbType.DateTime),
                dataAccess.CreateParameter("@modified", journalRow.Modified.DateTime, SqlDbType.DateTime)
            };

            dataAccess.ExecuteNonQuery(cmdText, parameters);
        }

        public int GetMaxJournalSequence(IDataAccess dataAccess, DateTime businessDate)
        {
            // COALESCE turns "no row for that date" into 0 instead of NULL.
            const string cmdText =
                "SELECT COALESCE(Max(Sequence), 0) FROM [Journal] WHERE [BusinessDate] = @BusinessDate";
            var parameters = new[]
            {
                dataAccess.CreateParameter("@BusinessDate", businessDate, SqlDbType.DateTime)
            };

            // The match on BusinessDate is exact, so any time-of-day part of the argument must
            // equal the stored value.
            return dataAccess.ExecuteScalarNull<int>(cmdText, parameters);
        }

        private int GetLastIdentity(IDataAccess dataAccess)
        {
            // @@IDENTITY is read as a decimal and then narrowed to int.
            return (int) dataAccess.ExecuteScalarNull<decimal>("SELECT @@IDENTITY", new SqlCeParameter[0]);
        }
    }
}
