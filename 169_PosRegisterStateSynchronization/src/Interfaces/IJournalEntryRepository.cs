/*
 * Declares storage operations for journal rows: reading entries missing after a sequence position,
 * saving rows, and finding the highest sequence for a business date. Each call takes the caller's
 * IDataAccess.
 */
using System.Collections.Generic;
using Pos.Register.Interfaces.DataAccess;
using Tasks = System.Threading.Tasks;
using System;
using Syrator.InStoreFrontendService.Contracts.Journal;

namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalEntryRepository
    {
        IEnumerable<JournalRow> RetrieveAllMissingJournalEntries(IDataAccess dataAccess, int currentSequencePosition);
        IDictionary<int, JournalRow> SaveJournals(IDataAccess dataAccess, IEnumerable<JournalRow> journalRows);
        int GetMaxJournalSequence(IDataAccess dataAccess, DateTime businessDate);
    }
}
