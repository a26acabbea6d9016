using System.Collections.Generic;
using Pos.State.Data;
using Pos.State.Events;
using Pos.Windows.Enums;
using Pos.State.Persistence;
using Pos.State.Processing;
using System;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Defines an interface that can be used to process both a single state Event or 
    /// a list of state events
    /// </summary>
    public interface IEventProcessor
    {
        /// <summary>
        /// An event that is raised when an event has failed processing.
        /// </summary>
        event EventHandler EventProcessingFailed;

        /// <summary>
        /// Processes a single state event.
        /// </summary>
        /// <param name="eventBase">The state event to process.</param>
        /// <param name="eventProcessOptions">Controls details of how the event is processed (e.g. gap-filling).</param>
        /// <param name="journalEntryStatus">Represents how the event had entered the journal (Reconciled or Invalidated, for example)</param>
        /// <param name="synchronizationTaskName">The name of the synchronization task that will be provided to the publisher argument to indicate failure on event processing</param>
        /// <param name="failureReason">The reason for failing to process the event that will be provided to the publisher argument to flag event processing failure</param>
        /// <returns><c>true</c> if the event was processed; otherwise, <c>false</c>.</returns>
        bool ProcessEvent(EventBase eventBase, EventProcessOptions eventProcessOptions, JournalEntryStatus journalEntryStatus, string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason);

        /// <summary>
        /// Processes a single state event.
        /// </summary>
        /// <param name="eventBase">The state event to process.</param>
        /// <param name="eventProcessOptions">Controls details of how the event is processed (e.g. gap-filling).</param>
        /// <param name="journalEntryStatus">Represents how the event had entered the journal (Reconciled or Invalidated, for example)</param>
        /// <param name="synchronizationTaskName">The name of the synchronization task that will be provided to the publisher argument to indicate failure on event processing</param>
        /// <param name="failureReason">The reason for failing to process the event that will be provided to the publisher argument to flag event processing failure</param>
        /// <returns><c>true</c> if the event was processed; otherwise, <c>false</c>.</returns>
        bool SafeProcessEvent(EventBase eventBase, EventProcessOptions eventProcessOptions, JournalEntryStatus journalEntryStatus, string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason);

        /// <summary>
        /// Processes all journal entries in the provided list.
        /// </summary>
        /// <param name="journalEntries">The list of <see cref="JournalEntry"/> objects to be processed.</param>
        /// <param name="synchronizationTaskName">The name of the synchronization task that will be provided to the publisher argument to indicate failure on event processing</param>
        /// <param name="failureReason">The reason for failing to process the event that will be provided to the publisher argument to flag event processing failure</param>
        /// <returns><c>true</c> if the event was processed; otherwise, <c>false</c>.</returns>
        bool SafeProcessJournalEntries(IList<JournalEntry> journalEntries, string synchronizationTaskName, ClientSynchronizationTaskFailureReasons failureReason);
    }
}
