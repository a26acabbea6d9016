/*
 * Groups journal rows into integer-keyed lists; the synchronization client sends each non-empty
 * list as one request.
 */
using Syrator.InStoreFrontendService.Contracts.Journal;
using System.Collections.Generic;

namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalPackagingHandler
    {
        IDictionary<int, List<JournalRow>> GetPackagedJournalEntries(List<JournalRow> journalEntries);
    }
}
