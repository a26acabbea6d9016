/*
 * Declares journal-row data calls, each given the IDataAccess to use: fetching rows relative to a
 * sequence position, saving rows into an int-keyed map, and reading the highest sequence for a
 * business date.
 */
using Syrator.InStoreFrontendService.Contracts.Journal;
using Pos.Register.Interfaces.DataAccess;
using System;
using System.Collections.Generic;

namespace Pos.Register.StateSynchronization.Repository
{
    public interface IJournalEntryRepository
    {
        IEnumerable<JournalRow> RetrieveAllMissingJournalEntries(IDataAccess dataAccess, int currentSequencePosition);

        IDictionary<int, JournalRow> SaveJournals(IDataAccess dataAccess, IEnumerable<JournalRow> journalRows);

        int GetMaxJournalSequence(IDataAccess dataAccess, DateTime businessDate);
    }
}
