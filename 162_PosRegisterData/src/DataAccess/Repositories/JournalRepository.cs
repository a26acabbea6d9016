using System;
using System.Collections.Generic;
using System.Data;
using Syrator.Collections.Generic;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Schema;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;

namespace Pos.Register.Data.DataAccess.Repositories
{
    /// <summary>
    /// Repository to access and persist StoreState journal.
    /// </summary>
    public class JournalRepository : KeyValueRepository<int, string, IRegisterKeyValueSchemaManager>, IJournalRepository
    {
        /// <summary>
        /// Column and parameter names are spliced into the SQL text, so each parameter name must
        /// match the placeholder it fills after the @ sign.
        /// </summary>
        private const string SequenceColumnName = "Sequence";
        private const string StatusColumnName = "Status";
        private const string SourceColumnName = "Source";
        private const string SourceSequenceColumnName = "SourceSequence";
        private const string TypeColumnName = "Type";
        private const string TerminalIdColumnName = "TerminalId";
        private const string OrderIdColumnName = "OrderId";
        private const string BusinessDateParam = "BusinessDate";
        private const string CreatedTimeColumnName = "CreatedTime";
        private const string CreatedTimeParam = "CreatedTime";
        private const string EmployeeIdParam = "EmployeeId";
        private const string ModifiedTimeParam = "ModifiedTime";
        private const string OrderIdParam = "OrderId";
        private const string SequenceParam = "Sequence";
        private const string SourceParam = "Source";
        private const string SourceSequenceParam = "SourceSequence";
        private const string StatusParam = "Status";
        private const string TerminalIdParam = "TerminalId";
        private const string TypeParam = "Type";

        /// <summary>
        /// Passed to StatePersister when rebuilding events from XML, so every event read back
        /// carries this location.
        /// </summary>
        private readonly Guid _locationId;

        /// <summary>
        /// Constructs a repository for the StoreState journal using the specified schema manager and table name.
        /// </summary>
        /// <param name="schemaManager">Provides the schema and table name for the repository.</param>
        /// <param name="locationId">Identifies the location this repository is associated with.</param>
        /// <param name="logger">Used to log repository events and errors.</param>
        public JournalRepository(IRegisterKeyValueSchemaManager schemaManager, Guid locationId, ILogger<IRepository<int, string>> logger)
            : base(schemaManager, logger)
        {
            _locationId = locationId;
        }

        /// <summary>
        /// Gets the name of the BusinessDate column.
        /// </summary>
        private string BusinessDateColumnName => SchemaManager.GetBusinessDateColumnName();

        /// <summary>
        /// Gets the name of the EmployeeId column.
        /// </summary>
        private string EmployeeIdColumnName => SchemaManager.GetEmployeeIdColumnName();

        /// <summary>
        /// Gets the name of the ModifiedTime column.
        /// </summary>
        private string ModifiedTimeColumnName => SchemaManager.GetModifiedTimeColumnName();

        /// <summary>
        /// Clears all StoreState events from the journal table.
        /// </summary>
        public void ClearJournalTable()
        {
            DeleteAll();
        }

        /// <summary>
        /// Clears StoreState events from the journal table for the specified business date or earlier.
        /// </summary>
        /// <param name="businessDate">The business date for which to clear StoreState events.</param>
        public void ClearJournalTable(DateTime businessDate)
        {
            // Uses "<=" so a single call removes the given date and every earlier date. The column
            // name is written out here, while other queries take it from the schema manager.
            string sql = $"DELETE FROM {TableName} WHERE BusinessDate <= @{BusinessDateParam}";
            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(BusinessDateParam, businessDate);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Clears all StoreState journal events from past business dates.
        /// </summary>
        public void ClearPreviousBusinessDateEvents()
        {
            // Read before the try block, so an error while reading the max date is not caught or
            // logged here.
            var maxJournalBusinessDate = GetMaxJournalBusinessDate();

            try
            {
                // Clear the events for the previous business date and earlier
                if (maxJournalBusinessDate != null && maxJournalBusinessDate > DateTime.MinValue)
                {
                    // Keeps only the newest business date. For example, with a max of 2024-03-10,
                    // rows dated 2024-03-09 and earlier are deleted.
                    var businessDate = maxJournalBusinessDate.Value.AddDays(-1);
                    ClearJournalTable(businessDate.Date);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error clearing previous business date events from Journal table.");
            }
        }

        /// <summary>
        /// Deletes what is referenced by <paramref name="id"/> from the journal.
        /// </summary>
        /// <param name="id">The numeric ID of the row to be deleted.</param>
        public void DeleteJournal(int id)
        {
            Delete(id);
        }

        /// <summary>
        /// Gets a list of StoreState events sent from a terminal to the server with optional specific query filter.
        /// </summary>
        /// <param name="businessDate">(Optional) The business date for which to retrieve StoreState events.</param>
        /// <param name="source">(Optional) The source for which to retrieve StoreState events.</param>
        /// <param name="sourceSequence">(Optional) The minimum source sequence of events to retrieve.</param>
        /// <param name="count">(Optional) The maximum number of events to retrieve.</param>
        /// <returns>A collection of StoreState events.</returns>
        public IList<JournalEntry> GetJournal(DateTime? businessDate = null, int source = -1, int sourceSequence = -1, int count = -1)
        {
            var listJournal = new List<JournalEntry>();

            // If business date is not provided, use last business date since the journal is not cleared until day close
            businessDate ??= GetMaxJournalBusinessDate();

            // "Where 1 = 1" lets each optional filter below be appended as "AND ..." without
            // tracking whether it is the first one.
            var sql = $"SELECT {KeyColumnName}, {SequenceColumnName}, {StatusColumnName}, {SourceColumnName}, {SourceSequenceColumnName}, {ValueColumnName} FROM {TableName} Where 1 = 1 ";

            var parameters = new List<SqliteParameter>();

            if (businessDate != null)
            {
                sql = $"{sql}AND {BusinessDateColumnName} = @BusinessDate ";
                parameters.Add(new SqliteParameter(BusinessDateParam, businessDate.Value));
            }

            // A negative source turns off both the source filter and the sequence filter, so count
            // and sourceSequence have no effect without a source.
            if (source >= 0)
            {
                sql = $"{sql}AND {SourceColumnName}=@{SourceColumnName} ";
                parameters.Add(new SqliteParameter(SourceColumnName, source));

                // The range is inclusive at both ends. For example, sourceSequence 10 with count 5
                // selects source sequences 10 to 14.
                if (count > 0)
                {
                    var sourceSequenceColumnName1 = $"{SourceSequenceColumnName}1";
                    var sourceSequenceColumnName2 = $"{SourceSequenceColumnName}2";

                    sql = $"{sql}AND {SourceSequenceColumnName} BETWEEN @{sourceSequenceColumnName1} AND @{sourceSequenceColumnName2} ";
                    parameters.Add(new SqliteParameter(sourceSequenceColumnName1, sourceSequence));
                    parameters.Add(new SqliteParameter(sourceSequenceColumnName2, sourceSequence + count - 1));
                }
                else
                {
                    // With the default sourceSequence of -1, this matches every sequence of the
                    // source.
                    sql = $"{sql}AND {SourceSequenceColumnName} >= @{SourceSequenceColumnName} ";
                    parameters.Add(new SqliteParameter(SourceSequenceColumnName, sourceSequence));
                }
            }

            // Results follow the journal Sequence column, not the source sequence.
            sql += "ORDER BY Sequence ASC ";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddRange(parameters);
                using var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    var key = reader.GetInt32(reader.GetOrdinal(KeyColumnName));
                    var sequence = reader.GetInt32(reader.GetOrdinal(SequenceColumnName));
                    var status = (JournalEntryStatus)reader.GetByte(reader.GetOrdinal(StatusColumnName));
                    var sequenceSource = reader.GetInt32(reader.GetOrdinal(SourceColumnName));
                    var journalSourceSequence = reader.GetInt32(reader.GetOrdinal(SourceSequenceColumnName));
                    var value = reader.GetString(reader.GetOrdinal(ValueColumnName));

                    EventBase evt = null;
                    try
                    {
                        // A row whose XML cannot be read is still returned, with a null event, so
                        // callers must expect a null Event on an entry.
                        evt = StatePersister.ReadEventFromXml(value, _locationId, sequenceSource, journalSourceSequence);
                    }
                    catch (Exception e)
                    {
                        // Cuts the stored value to 100 characters so a large or broken payload
                        // does not flood the log.
                        var evtWithBadXml = value.Length > 100 ? value.Substring(0, 100) + " ..." : value;
                        _logger.LogError(e, $"Unable to read XML for journal entry PK: {key} value: \"{evtWithBadXml}\"");
                    }

                    listJournal.Add(new JournalEntry(key, evt, sequence, status));
                };
            });

            return listJournal;
        }

        /// <summary>
        /// Gets a list of StoreState events of the specified types that have not yet been cleared from the journal.
        /// </summary>
        /// <param name="types">The list of the <see cref="Event"/> types to retrieve.</param>
        /// <returns>A collection of StoreState events.</returns>
        public IList<JournalEntry> GetJournalEntriesByType(params Event[] types)
        {
            // Enum names are quoted into the SQL text, not passed as parameters. An empty array
            // gives "IN ()".
            var eventTypesCsv = types.ToCsv(i => $"'{i}'");

            var listJournal = new List<JournalEntry>();

            // Build the SQL statement to get the correct type of records
            var sql = $"SELECT {KeyColumnName}, {SequenceColumnName}, {StatusColumnName}, {SourceColumnName}, {SourceSequenceColumnName}, {ValueColumnName} FROM {TableName} WHERE {TypeColumnName} IN ({eventTypesCsv}) ";
            var parameters = new List<SqliteParameter>();

            // Only rows of the newest business date are returned. On an empty table, no date
            // filter is added.
            var businessDateMaxValue = GetMaxJournalBusinessDate();
            if (businessDateMaxValue != null)
            {
                sql = $"{sql}AND {BusinessDateColumnName} = @{BusinessDateParam} ";
                parameters.Add(new SqliteParameter(BusinessDateParam, businessDateMaxValue.Value));
            }

            sql += $"ORDER BY {SequenceColumnName} ASC";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddRange(parameters);
                using var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    var key = reader.GetInt32(reader.GetOrdinal(KeyColumnName));
                    var sequence = reader.GetInt32(reader.GetOrdinal(SequenceColumnName));
                    var status = (JournalEntryStatus)reader.GetByte(reader.GetOrdinal(StatusColumnName));
                    var sequenceSource = reader.GetInt32(reader.GetOrdinal(SourceColumnName));
                    var journalSourceSequence = reader.GetInt32(reader.GetOrdinal(SourceSequenceColumnName));
                    // Unlike GetJournal, a bad XML value is not caught here, so the exception ends
                    // the whole read.
                    var storeStateEvent = StatePersister.ReadEventFromXml(reader.GetString(reader.GetOrdinal(ValueColumnName)), _locationId, sequenceSource, journalSourceSequence);

                    listJournal.Add(new JournalEntry(key, storeStateEvent, sequence, status));
                };
            });

            return listJournal;
        }

        /// <summary>
        /// Gets an instance of <see cref="StateSourceSequence"/>.
        /// </summary>
        /// <param name="businessDate">The business date of the sequences to return.</param>
        /// <returns>An object of type <see cref="StateSourceSequence"/></returns>
        public StateSourceSequences GetJournalEntrySequences(DateTime businessDate)
        {
            var sequences = new StateSourceSequences();

            var sql = $"SELECT {SourceColumnName}, {SourceSequenceColumnName} FROM {TableName} WHERE {BusinessDateColumnName} = @{BusinessDateParam} ORDER BY {SequenceColumnName}";

            ExecuteCommand(sql, command =>
            {
                // The parameter is named after the schema's business date column, while the SQL
                // placeholder is @BusinessDate. They only bind while those two names are the same.
                command.Parameters.AddWithValue(BusinessDateColumnName, businessDate);
                using var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    var sourceNumber = reader.GetInt32(reader.GetOrdinal(SourceColumnName));
                    var sequenceNumber = reader.GetInt32(reader.GetOrdinal(SourceSequenceColumnName));
                    sequences.Add(new StateSourceSequence(sourceNumber, sequenceNumber));
                };
            });

            return sequences;
        }

        /// <summary>
        /// Gets an instance of <see cref="StateSignature"/>.
        /// </summary>
        /// <param name="businessDateToLoad">The business date of the entries to include in the signature.</param>
        /// <returns>An object of type <see cref="StateSignature"/></returns>
        public StateSignature GetStateSignature(DateTime? businessDateToLoad = null)
        {
            // assumes there could be a wrap around at midnight so load the business date from the database
            businessDateToLoad ??= GetMaxJournalBusinessDate();

            // This stays MinValue when no rows match, and the status query below is then skipped.
            var businessDate = DateTime.MinValue;
            var sequences = new StateSourceSequences();
            var ignoredSequences = new StateSourceSequences();
            var unprocessedSequences = new StateSourceSequences();

            // get sequences per source for max business date
            if (businessDateToLoad != null)
            {
                var sql = $"SELECT {BusinessDateColumnName}, {SourceColumnName}, MAX({SourceSequenceColumnName}) FROM {TableName} WHERE " +
                          $"{BusinessDateColumnName} = @{BusinessDateParam} GROUP BY {BusinessDateColumnName}, {SourceColumnName}";

                ExecuteCommand(sql, command =>
                {
                    command.Parameters.AddWithValue(BusinessDateColumnName, businessDateToLoad.Value);

                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        businessDate = reader.GetDateTime(reader.GetOrdinal(BusinessDateColumnName));
                        var sourceNumber = reader.GetInt32(reader.GetOrdinal(SourceColumnName));
                        // The MAX aggregate column has no alias, so it is read by position. This
                        // depends on the select list order.
                        var sequenceNumber = reader.GetInt32(2);

                        sequences.Add(new StateSourceSequence(sourceNumber, sequenceNumber));
                    }
                });
            }

            // if store state is initialized according to the signature
            if (businessDate > DateTime.MinValue)
            {
                // get all unprocessed and ignored sequences and segregate them
                var sql = $"SELECT {SourceColumnName}, {SourceSequenceColumnName}, {StatusColumnName} FROM {TableName} WHERE " +
                          $"{StatusColumnName} IN (@IgnoredStatus, @UnprocessedStatus) AND {BusinessDateColumnName} = @{BusinessDateParam}";

                ExecuteCommand(sql, command =>
                {
                    command.Parameters.AddWithValue("IgnoredStatus", (byte)JournalEntryStatus.Ignored);
                    command.Parameters.AddWithValue("UnprocessedStatus", (byte)JournalEntryStatus.UnProcessed);
                    command.Parameters.AddWithValue(BusinessDateColumnName, businessDate);

                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var sourceNumber = reader.GetInt32(reader.GetOrdinal(SourceColumnName));
                        var sequenceNumber = reader.GetInt32(reader.GetOrdinal(SourceSequenceColumnName));
                        var status = reader.GetByte(reader.GetOrdinal(StatusColumnName));
                        var stateSourceSeq = new StateSourceSequence(sourceNumber, sequenceNumber);

                        if (status == (byte)JournalEntryStatus.Ignored)
                        {
                            ignoredSequences.Add(stateSourceSeq);
                        }
                        else
                        {
                            unprocessedSequences.Add(stateSourceSeq);
                        }
                    };
                });
            }

            return new StateSignature(businessDate, sequences, ignoredSequences, unprocessedSequences);
        }

        /// <summary>
        /// Determines whether the journal contains any events whose status is <see cref="JournalEntryStatus.UnProcessed"/>. 
        /// </summary>
        /// <returns><see langword="true"/> if the journal contains at least one <see cref="JournalEntryStatus.UnProcessed"/> event, otherwise <see langword="false"/>.</returns>
        public bool HasUnprocessedEvents()
        {
            // The status value is written into the SQL as a literal number, not passed as a
            // parameter.
            var sql = $"SELECT COUNT(1) FROM {TableName} WHERE {StatusColumnName} = {(byte)JournalEntryStatus.UnProcessed}";

            var result = 0;

            ExecuteCommand(sql, command =>
            {
                result = Convert.ToInt32(command.ExecuteScalar() ?? 0);
            });

            return result > 0;
        }

        /// <summary>
        /// Inserts the given event into the StoreState journal.
        /// </summary>
        /// <param name="evt">The <see cref="EventBase"/> instance to be added. It is assumed that all required data in this event is initialized before this method is called.</param>
        /// <param name="status">The <see cref="JournalEntry"/> status to be used when inserting into the journal.</param> 
        /// <returns>The journal sequence, which may or may not be the same as the <see cref="Event.Sequence"/> from the event.</returns>
        public int InsertJournal(EventBase evt, JournalEntryStatus status)
        {
            // The read of the next number and the insert are separate commands, so two inserts for
            // the same business date that run together can get the same Sequence.
            var nextSequence = GetMaxJournalSequence(evt.BusinessDate) + 1;
            var sql = $"INSERT INTO {TableName} " +
                      $"({BusinessDateColumnName}, {SequenceColumnName}, {StatusColumnName}, {SourceColumnName}, {SourceSequenceColumnName}, {TypeColumnName}, {TerminalIdColumnName}, {EmployeeIdColumnName}, {OrderIdColumnName}, {ValueColumnName}, {CreatedTimeColumnName}, {ModifiedTimeColumnName}) " +
                      $"VALUES (@{BusinessDateParam}, @{SequenceColumnName}, @{StatusColumnName}, @{SourceColumnName}, @{SourceSequenceColumnName}, @{TypeColumnName}, @{TerminalIdColumnName}, @{EmployeeIdParam}, @{OrderIdColumnName}, @{ValueColumnName}, @{CreatedTimeColumnName}, @{ModifiedTimeParam})";

            ExecuteCommand(sql, command =>
            {
                var persistedValue = StatePersister.WriteEventToXml(evt);

                command.Parameters.AddWithValue(BusinessDateParam, evt.BusinessDate);
                command.Parameters.AddWithValue(SequenceParam, nextSequence);
                // The status is bound as the enum value. The readers read the column back as a
                // byte.
                command.Parameters.AddWithValue(StatusParam, status);
                command.Parameters.AddWithValue(SourceParam, evt.Source);
                command.Parameters.AddWithValue(SourceSequenceParam, evt.Sequence);
                command.Parameters.AddWithValue(TypeParam, evt.Type);
                command.Parameters.AddWithValue(TerminalIdParam, evt.TerminalId);
                command.Parameters.AddWithValue(EmployeeIdParam, evt.EmployeeId);
                // Events that are not order events store 0 as their order id.
                command.Parameters.AddWithValue(OrderIdParam, (evt as IOrderEvent)?.OrderId ?? 0);
                command.Parameters.AddWithValue(ValueColumnName, persistedValue);
                command.Parameters.AddWithValue(CreatedTimeColumnName, evt.Created);
                command.Parameters.AddWithValue(ModifiedTimeParam, DateTime.UtcNow);

                command.ExecuteNonQuery();
            });

            // The event is updated only after the insert succeeds. The method returns the new row
            // id, not the sequence.
            evt.DbSequence = nextSequence;
            // This reads last_insert_rowid in a separate command. It gives this row's id only if
            // it runs on the connection that did the insert.
            return GetLastIdentity();
        }

        /// <summary>
        /// Resequences the journal entries for the given business date and source sequences. This eliminates possible
        /// sequence conflicts when sending the journal entries to enterprise.
        /// </summary>
        /// <param name="businessDate">The business date.</param>
        /// <param name="sourceSequences">A collection of <see cref="StateSourceSequence"/> objects representing the source sequences to resequence.</param>
        public void ResequenceJournalEntries(DateTime businessDate, IEnumerable<StateSourceSequence> sourceSequences)
        {
            if (sourceSequences == null)
            {
                return;
            }

            // Returns 0 when the business date has no rows, and no renumbering is done then.
            var nextSequence = GetMaxJournalSequence(businessDate);

            // If nextSequence equals 0, then there is no business date in the journal table, so just return
            if (nextSequence == 0)
            {
                return;
            }

            // Add 50 because resequencing the entries for the specified business date might need a range of sequences greater
            // than the max sequence in the table. Starting a bit higher to ensure entries do not conflict with existing sequences.
            nextSequence += 50;

            var sql = $"UPDATE {TableName} SET {SequenceColumnName} = @{SequenceParam} " +
                      $"WHERE {SourceColumnName} = @{SourceColumnName} AND {SourceSequenceColumnName} = @{SourceSequenceColumnName} " +
                      $"AND {SchemaManager.GetBusinessDateColumnName()} = @{BusinessDateParam}";

            foreach (var sourceSequence in sourceSequences)
            {
                // Each pair uses up a number even when no row matches it, so gaps can appear.
                var sequence = nextSequence++;
                ExecuteCommand(sql, command =>
                {
                    command.Parameters.AddWithValue(SequenceParam, sequence);
                    command.Parameters.AddWithValue(SourceColumnName, sourceSequence.Source);
                    command.Parameters.AddWithValue(SourceSequenceColumnName, sourceSequence.Sequence);
                    command.Parameters.AddWithValue(BusinessDateParam, businessDate);
                    command.ExecuteNonQuery();
                });
            }
        }

        /// <summary>
        /// Updates the status of entries with matching <paramref name="source"/> and <paramref name="sourceSequence"/>.
        /// </summary>
        /// <param name="businessDate">The business date for the event to be updated.</param>
        /// <param name="source">The source for the event to be updated.</param>
        /// <param name="sourceSequence">The sequence for the event to be updated.</param>
        /// <param name="status">The status to be set for the <see cref="JournalEntry"/>.</param>
        /// <returns>The number of entries updated.</returns>
        public int UpdateJournalEntryStatus(DateTime businessDate, int source, int sourceSequence, JournalEntryStatus status)
        {
            // Source and source sequence identify an entry only within one business date, so the
            // date is part of the match.
            var sql = $"UPDATE {TableName} SET {StatusColumnName} = @{StatusColumnName} WHERE {BusinessDateColumnName}= @{BusinessDateParam} AND {SourceColumnName} = @{SourceParam} AND {SourceSequenceColumnName} = @{SourceSequenceParam}";
            var rowsUpdated = 0;

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(StatusParam, status);
                command.Parameters.AddWithValue(BusinessDateParam, businessDate);
                command.Parameters.AddWithValue(SourceParam, source);
                command.Parameters.AddWithValue(SourceSequenceParam, sourceSequence);
                rowsUpdated = command.ExecuteNonQuery();
            });

            return rowsUpdated;
        }

        /// <summary>
        /// Retrieves the maximum sequence number for the imported journal events.
        /// </summary>
        /// <returns>The maximum sequence number for imported journal events.</returns>
        private int GetMaxJournalSequence(DateTime businessDate)
        {
            // COALESCE gives 0 for a date with no rows, so the first insert for that date gets
            // Sequence 1.
            var sql = $"SELECT COALESCE(Max({SequenceColumnName}), 0) FROM {TableName} WHERE {BusinessDateColumnName} = @{BusinessDateParam}";

            var result = 0;
            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(BusinessDateParam, businessDate);
                var value = command.ExecuteScalar();
                result = Convert.ToInt32(value ?? 0);
            });
            return result;
        }

        /// <summary>
        /// Retrieves the id of the last inserted SQL record.
        /// </summary>
        /// <returns>The id of the last inserted SQL record.</returns>
        private int GetLastIdentity()
        {
            var sql = "Select last_insert_rowid()";

            var result = 0;
            ExecuteCommand(sql, command =>
            {
                result = Convert.ToInt32(command.ExecuteScalar() ?? 0);
            });
            return result;
        }

        /// <summary>
        /// Retrieve's the maximum business date from journal events.
        /// </summary>
        /// <returns>A Nullable DateTime of the most recent business date in the table. Could be null if the table contains no DateTime values or the table is empty.</returns>
        private DateTime? GetMaxJournalBusinessDate()
        {
            DateTime? maxBusinessDate = null;
            var sql = $"Select Max({BusinessDateColumnName}) FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                var businessDate = command.ExecuteScalar();

                // MAX over an empty table returns DBNull, not null, so both cases are treated as
                // having no date.
                maxBusinessDate = businessDate == null || businessDate is DBNull
                                                    ? new DateTime?()
                                                    : Convert.ToDateTime(businessDate);
            });

            return maxBusinessDate;
        }
    }
}
