using System;
using System.Linq;
using Pos.Historical;
using Pos.InStoreClientService.Message;
using Pos.Register.Data;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.Register.Tasks;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Service;

namespace Pos.Register.Service
{
    /// <summary>
    /// Journaled state service uses an in-memory store and journals events for recovery.
    /// </summary>
    public interface IJournaledStateService : ISimpleStateService
    {
        /// <summary>
        /// Journals the event with the given status and returns its journal id.
        /// </summary>
        int AddEvent(EventBase newEvent, JournalEntryStatus status);

        void AdvanceBusinessDate();

        /// <summary>
        /// With a null business date, the scope is left to the journal repository.
        /// </summary>
        void DeleteAllEvents(DateTime? businessDate = null);

        void DeleteEvent(int journalId);

        /// <summary>
        /// Reads events from the event store that occurred after those indicated in the collection.
        /// </summary>
        /// <param name="sequences"></param>
        /// <returns></returns>
        JournalEntryList GetJournalEntries(StateSourceSequenceCounts sequences);

        /// <summary>
        /// Returns the last event source sequences for a business date.
        /// </summary>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        StateSourceSequences GetJournalEntrySequences(DateTime businessDate);

        /// <summary>
        /// Mirrors IJournalRepository.HasUnprocessedEvents.
        /// </summary>
        bool HasUnprocessedEvents();

        bool IsBusinessDateSynced();
        
        /// <summary>
        /// Replays events that arrived out of order for one location and business date, checked
        /// against the source signature.
        /// </summary>
        void ProcessOutOfOrderEvents(Guid locationId, DateTime businessDate, JournalEntryList events, StateSignature sourceStateSignature);
        /// <summary>
        /// Clears the initialized state so the service can initialize again.
        /// </summary>
        void ResetInitialization();
    }
}
