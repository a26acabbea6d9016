using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Windows.Enums;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Applies state events to the terminal's state processor (the one registered with the service
    /// provider). An event that fails, or comes out of sequence, is published as a failure of the
    /// synchronization task that delivered it and raises EventProcessingFailed.
    /// </summary>
    public class EventProcessor : IEventProcessor
    {
        private readonly PosWindowsClient _client;
        private readonly ILogger<EventProcessor> _logger;
        private readonly IClientSynchronizationTaskStatusPublisher _publisher;
        private readonly Func<StateProcessor> _stateProcessor;

        public EventProcessor(PosWindowsClient client, IClientSynchronizationTaskStatusPublisher publisher, ILogger<EventProcessor> logger)
            : this(client, publisher, logger, () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>())
        {
        }

        public EventProcessor(PosWindowsClient client, IClientSynchronizationTaskStatusPublisher publisher, ILogger<EventProcessor> logger,
            Func<StateProcessor> stateProcessor)
        {
            _client = client;
            _publisher = publisher;
            _logger = logger;
            _stateProcessor = stateProcessor;
        }

        public event EventHandler EventProcessingFailed;

        public bool ProcessEvent(EventBase eventBase, EventProcessOptions eventProcessOptions, JournalEntryStatus journalEntryStatus,
            string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason)
        {
            var result = _stateProcessor().ProcessEvent(eventBase, eventProcessOptions, journalEntryStatus);
            if (result.Status == ProcessEventStatus.Success)
            {
                return true;
            }

            Fail(synchronizationTaskName, ClientSynchronizationTaskFailureReasons.EventUnprocessed,
                $"Received event {result.EventId} when expecting {result.ExpectedEventId}");
            return false;
        }

        public bool SafeProcessEvent(EventBase eventBase, EventProcessOptions eventProcessOptions, JournalEntryStatus journalEntryStatus,
            string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason)
        {
            try
            {
                return ProcessEvent(eventBase, eventProcessOptions, journalEntryStatus, synchronizationTaskName, failureReason);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to process {eventBase}");
                Fail(synchronizationTaskName, failureReason, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops at the first entry that fails.
        /// </summary>
        public bool SafeProcessJournalEntries(IList<JournalEntry> journalEntries, string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason)
        {
            foreach (var journalEntry in journalEntries)
            {
                if (!SafeProcessEvent(journalEntry.Event, EventProcessOptions.FromSync, journalEntry.Status, synchronizationTaskName, failureReason))
                {
                    return false;
                }
            }

            return true;
        }

        private void Fail(string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason, string details)
        {
            _publisher?.PublishFailure(synchronizationTaskName, failureReason, details);
            EventProcessingFailed?.Invoke(this, EventArgs.Empty);
        }
    }
}
