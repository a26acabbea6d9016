/*
 * Contract for the journal of state events: inserting with a status, querying by business date,
 * source and sequence, resequencing, updating statuses, and clearing.
 */
using System;
using System.Collections.Generic;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;

namespace Pos.Register.Data
{
    public interface IJournalRepository
    {
        void ClearJournalTable();
        void ClearJournalTable(DateTime businessDate);
        void ClearPreviousBusinessDateEvents();
        void DeleteJournal(int id);
        /// <summary>
        /// Defaults of null and -1 let callers leave out any filter argument.
        /// </summary>
        IList<JournalEntry> GetJournal(DateTime? businessDate = null, int source = -1, int sourceSequence = -1, int count = -1);
        IList<JournalEntry> GetJournalEntriesByType(params Event[] types);
        StateSourceSequences GetJournalEntrySequences(DateTime businessDate);
        StateSignature GetStateSignature(DateTime? businessDateToLoad = null);
        bool HasUnprocessedEvents();
        int InsertJournal(EventBase evt, JournalEntryStatus status);
        /// <summary>
        /// Takes a business date together with the source sequences for that day's entries.
        /// </summary>
        void ResequenceJournalEntries(DateTime businessDate, IEnumerable<StateSourceSequence> sourceSequences);
        int UpdateJournalEntryStatus(DateTime businessDate, int source, int sourceSequence, JournalEntryStatus status);
    }
}
