/*
 * Contracts for writing events with a journal status to an event log, clearing stale entries, and
 * creating its IDbConnection.
 */
using System.Data;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.Register.Data.DataAccess
{
    public interface IJournalEventLogConnectionFactory
    {
        IDbConnection Create();
    }

    public interface IJournalEventLogRepository
    {
        void AddJournalEvent(EventBase @event, JournalEntryStatus status);
        void ClearStaleJournalEvents();
    }

}
