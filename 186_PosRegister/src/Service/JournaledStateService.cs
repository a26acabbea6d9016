using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Register.Data;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Windows.Tasks;

namespace Pos.Register.Service
{
    /// <summary>
    /// The store's state of the hosting register, kept in memory by its state processor, with the
    /// events it applies journaled (162's JournalRepository in PosRegister.db) for recovery: the
    /// first initialization replays the journal's last business date into the state (a new state
    /// with none takes its calculated business date), a new business date clears the journal of
    /// the earlier ones. As a synchronization task it raises StateInitialized the first time it
    /// succeeds, StateSynchronized every time.
    /// </summary>
    public class JournaledStateService : IJournaledStateService, IClientSynchronizationTask
    {
        private readonly IJournalRepository _journal;
        private readonly StateProcessor _stateProcessor;
        private readonly ILogger _logger;
        private bool _isInitialized;
        private bool _isStateInitialized;

        public JournaledStateService(IJournalRepository journal, StateProcessor stateProcessor, ILogger logger)
        {
            _journal = journal ?? throw new ArgumentNullException(nameof(journal));
            _stateProcessor = stateProcessor ?? throw new ArgumentNullException(nameof(stateProcessor));
            _logger = logger;
        }

        public event EventHandler StateInitialized;

        public event EventHandler StateSynchronized;

        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

        /// <summary>
        /// Replays the journal into the state, once; false when an event of it is not applied.
        /// </summary>
        public bool Initialize()
        {
            if (!_isInitialized)
            {
                var entries = _journal.GetJournal();
                var result = _stateProcessor.Load(entries);
                _isInitialized = result.Status == ProcessEventStatus.Success;
                _logger?.LogInformation($"Journal replayed: {entries.Count} events, {result.Status}.");
            }

            return _isInitialized;
        }

        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus();
            if (!Initialize())
            {
                return status.SetFailure();
            }

            if (!_isStateInitialized)
            {
                _isStateInitialized = true;
                StateInitialized?.Invoke(this, EventArgs.Empty);
            }

            StateSynchronized?.Invoke(this, EventArgs.Empty);
            return status.SetSuccessful();
        }

        public int AddEvent(EventBase newEvent, JournalEntryStatus status)
        {
            var id = _journal.InsertJournal(newEvent, status);
            if (newEvent is BusinessDateEvent)
            {
                AdvanceBusinessDate();
            }

            return id;
        }

        /// <summary>
        /// The journal keeps only the new business date (the repository's last).
        /// </summary>
        public void AdvanceBusinessDate() => _journal.ClearPreviousBusinessDateEvents();

        public void DeleteAllEvents(DateTime? businessDate = null)
        {
            if (businessDate == null)
            {
                _journal.ClearJournalTable();
            }
            else
            {
                _journal.ClearJournalTable(businessDate.Value);
            }
        }

        public void DeleteEvent(int journalId) => _journal.DeleteJournal(journalId);

        public JournalEntryList GetJournalEntries(StateSourceSequenceCounts sequences)
        {
            var entries = new JournalEntryList();
            foreach (var sequence in sequences)
            {
                entries.AddRange(_journal.GetJournal(null, sequence.Source, sequence.Sequence + 1, sequence.Count));
            }

            return entries;
        }

        public StateSourceSequences GetJournalEntrySequences(DateTime businessDate) => _journal.GetJournalEntrySequences(businessDate);

        public bool HasUnprocessedEvents() => _journal.HasUnprocessedEvents();

        public bool IsBusinessDateSynced() => _journal.GetStateSignature().BusinessDate == _stateProcessor.GetSignature().BusinessDate;

        public void ProcessOutOfOrderEvents(Guid locationId, DateTime businessDate, JournalEntryList events, StateSignature sourceStateSignature)
        {
            foreach (var entry in events.Where(e => e.Event?.LocationId == locationId && e.Event.BusinessDate == businessDate).OrderBy(e => e.Sequence))
            {
                var result = _stateProcessor.ProcessEvent(entry.Event, EventProcessOptions.Reprocessing, entry.Status);
                if (result.Status == ProcessEventStatus.Success)
                {
                    AddEvent(entry.Event, entry.Status);
                }
                else
                {
                    _logger?.LogWarning($"Out of order event {entry.Event.Type} ({entry.Event.Source}:{entry.Event.Sequence}) not applied: {result.Status}; the source's signature has {sourceStateSignature?.Sequences.Count} sequences.");
                }
            }
        }

        public void ResetInitialization()
        {
            _isInitialized = false;
            _isStateInitialized = false;
        }
    }
}
