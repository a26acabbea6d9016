using System;
using System.Collections.Generic;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;

namespace Pos.Register.Data
{
    /// <summary>
    /// Handles the persistance for events
    /// </summary>
    public interface IJournalRepository
    {
        /// <summary>
        /// Remove all events from the journal table.
        /// </summary>
        /// <param name="businessDate"></param>
        void ClearJournalTable(DateTime? businessDate = null);

        /// <summary>
        /// Removes one entry by its journal id, as returned by InsertJournal.
        /// </summary>
        void DeleteJournal(int id);

        /// <summary>
        /// Load events from the journal table.
        /// If businessDate is null then events for the last business date are loaded.
        /// If source and sourceSequence are not specified, all events are returned.
        /// </summary>
        /// <param name="businessDate"></param>
        /// <param name="source"></param>
        /// <param name="sourceSequence"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        IList<JournalEntry> GetJournal(DateTime? businessDate = null, int source = -1, int sourceSequence = -1, int count = -1);

        /// <summary>
        /// Retrieves entries by type.
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        IList<JournalEntry> GetJournalEntriesByType(params Event[] types);

        /// <summary>
        /// Returns the last event source sequences for a business date.
        /// </summary>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        StateSourceSequences GetJournalEntrySequences(DateTime businessDate);

        /// <summary>
        /// Retrieves the latest state signature from the journal
        /// If no business date is specified the latest state signature across all business dates is returned
        /// </summary>
        /// <param name="businessDateToLoad"></param>
        /// <returns></returns>
        StateSignature GetStateSignature(DateTime? businessDateToLoad = null);

        /// <summary>
        /// True when some journal entry is still waiting to be processed.
        /// </summary>
        bool HasUnprocessedEvents();

        /// <summary>
        /// Add an event to the database.
        /// </summary>
        /// <param name="evt"></param>
        int InsertJournal(EventBase evt, JournalEntryStatus status);

        /// <summary>
        /// Finds the entry by business date, source and sequence together; the int result reports
        /// the update count.
        /// </summary>
        int UpdateJournalEntryStatus(DateTime businessDate, int source, int sourceSequence, JournalEntryStatus status);
    }
}
