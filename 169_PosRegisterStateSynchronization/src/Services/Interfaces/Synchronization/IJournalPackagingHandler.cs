/*
 * Declares splitting a list of JournalRow entries into groups, each held as a list under an int
 * key.
 */
using Syrator.InStoreFrontendService.Contracts.Journal;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization
{
    public interface IJournalPackagingHandler
    {
        IDictionary<int, List<JournalRow>> GetPackagedJournalEntries(List<JournalRow> journalEntries);
    }
}
