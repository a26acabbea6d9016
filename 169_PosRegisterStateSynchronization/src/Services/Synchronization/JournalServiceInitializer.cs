/*
 * Brings the register's local journal in line with the In-Store Frontend Service at startup, then
 * starts the upload triggers. Initialize sets up the synchronization client and runs
 * ProcessJournalEvents. Only after that does it give data access to the timer and future-order
 * triggers and start them. ProcessJournalEvents runs only when a feature flag is on. It compares
 * the highest local sequence with the service's highest, downloads and saves entries when the
 * service is ahead, and replays the saved rows through the event processor. Failures that leave
 * the register without usable state end in a critical log and a request to shut the application
 * down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization.Repository;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Labor;
using Pos.State.Persistence;
using Pos.Windows;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Service;
using Pos.Windows.Enums;

namespace Pos.Register.StateSynchronization.Services.Synchronization
{
    public class JournalServiceInitializer : IJournalServiceInitializer
    {
        /// <summary>
        /// Label passed to the event processor along with the replayed entries, so replay failures
        /// are reported under this task name.
        /// </summary>
        private const string SynchronizationTaskName = "state service synchronization";
        private readonly IApplicationUtility _applicationUtility;
        private readonly IDataAccess _dataAccess;
        private readonly IEventProcessor _eventProcessor;
        private readonly IClientInterface _clientInterface;
        private readonly IJournalEntryRepository _journalEntryRepository;
        private readonly ILogger<JournalServiceInitializer> _logger;
        private readonly IStateSynchronizationClient _stateSynchronizationClient;
        private readonly IStateFeatureFlagHandler _stateFeatureFlagHandler;
        private readonly IJournalUploadTimerTrigger _journalUploadTimerTrigger;
        private readonly IJournalUploadFutureOrderTrigger _journalUploadFutureOrderTrigger;

        /// <summary>
        /// Only stores dependencies; no request reaches the service until Initialize runs.
        /// </summary>
        public JournalServiceInitializer(IJournalEntryRepository journalEntryRepository,
            IEventProcessor eventProcessor,
            IApplicationUtility applicationUtility,
            IStateFeatureFlagHandler stateFeatureFlagHandler,
            ILogger<JournalServiceInitializer> logger,
            IClientInterface clientInterface,
            IStateSynchronizationClient stateSynchronizationClient,
            IDataAccess dataAccess,
            IJournalUploadTimerTrigger journalUploadTimerTrigger,
            IJournalUploadFutureOrderTrigger journalUploadFutureOrderTrigger
            )
        {
            _logger = logger;
            _journalEntryRepository = journalEntryRepository;
            _eventProcessor = eventProcessor;
            _applicationUtility = applicationUtility;
            _stateFeatureFlagHandler = stateFeatureFlagHandler;
            _stateSynchronizationClient = stateSynchronizationClient;
            _dataAccess = dataAccess;
            _clientInterface = clientInterface;
            _journalUploadTimerTrigger = journalUploadTimerTrigger;
            _journalUploadFutureOrderTrigger = journalUploadFutureOrderTrigger;
        }

        public void Initialize(IInStoreFrontendServiceFactory inStoreFrontendServiceFactory)
        {
            // Must come first: the client needs the client interface and a service instance before
            // ProcessJournalEvents asks it for sequences and entries.
            _stateSynchronizationClient.Initialize(_clientInterface, inStoreFrontendServiceFactory);

            ProcessJournalEvents();

            // Each trigger gets data access before it is started, so it already holds it by the
            // time it can fire.
            _journalUploadTimerTrigger.SetDataAccess(_dataAccess);
            _journalUploadTimerTrigger.StartTimer();

            _journalUploadFutureOrderTrigger.SetDataAccess(_dataAccess);
            _journalUploadFutureOrderTrigger.MonitorFutureOrderEvents();
        }

        public void StopTimer()
        {
            // The timer is stopped only when it reports running, while future-order monitoring is
            // paused every time.
            if (_journalUploadTimerTrigger.IsRunning)
            {
                _journalUploadTimerTrigger.StopTimer();
            }
            _journalUploadFutureOrderTrigger.PauseMonitoring();
        }

        private bool CheckFeatureFlagOn()
        {
            return _stateFeatureFlagHandler.EnableImportingJournalsFromIsfs();
        }

        private IList<JournalEntry> CreateJournalEntries(IDictionary<int, JournalRow> journalRows)
        {
            // Each dictionary entry becomes one journal entry. The key is carried into the entry.
            // The row's XML is parsed into an event using this location and the row's source and
            // source sequence. The stored status integer is cast directly to JournalEntryStatus.
            return journalRows.Select(row =>
            {
                var journalRow = row.Value;
                var eventInfo = StatePersister.ReadEventFromXml(journalRow.Data, _clientInterface.LocationId, journalRow.Source, journalRow.SourceSequence);

                return new JournalEntry(row.Key, eventInfo, journalRow.Sequence, (JournalEntryStatus)journalRow.Status, null);
            }).ToList();
        }

        /// <summary>
        /// Chooses the query by the local maximum: a positive local sequence asks for the highest
        /// sequence on the current business date, while zero or below asks without a business date.
        /// </summary>
        private int GetMaxSequenceFromIsfs(int maxSequenceFromSdf)
        {
            try
            {
                if (maxSequenceFromSdf > 0)
                {
                    return _stateSynchronizationClient.GetHighestSequence();
                }
                else
                {
                    return _stateSynchronizationClient.GetHighestSequenceWithoutBusinessDate();
                }
            }
            catch (Exception ex)
            {
                // With no local entries there is nothing to fall back on, so the failure is fatal:
                // critical log, shutdown request, rethrow. With local entries a failed call yields
                // 0. For example, local 7 with the service unreachable gives 0, and
                // SaveJournalEventsLocally then saves nothing because 0 is not above 7.
                if (maxSequenceFromSdf == 0)
                {
                    LogExceptionAndShutdown(ex, "Unable to get max sequence from In-Store Frontend Service. No journal entries locally.");
                    throw;
                }

                _logger.LogError(ex, $"Unable to contact In-Store Frontend Service for highest sequence. Assuming 0.");
                return 0;
            }
        }

        /// <summary>
        /// Highest sequence stored locally for the state's current business date.
        /// </summary>
        private int GetMaxSequenceFromSdf()
        {
            return _journalEntryRepository.GetMaxJournalSequence(_dataAccess, _clientInterface.State.BusinessDate);
        }

        /// <summary>
        /// Exceptions stop here and are not rethrown; they end in a critical log and a shutdown
        /// request. Exceptions rethrown by SaveJournalEventsLocally reach this catch after that
        /// method has already logged them and requested shutdown, so that sequence runs again.
        /// </summary>
        public void ProcessJournalEvents()
        {
            if (!CheckFeatureFlagOn())
            {
                return;
            }

            try
            {
                // Replay happens only when rows were actually saved, and the logged count is the
                // number of saved rows.
                if (SaveJournalEventsLocally(out var journalEvents))
                {
                    // The task name and the version-mismatch failure reason are handed to the
                    // processor together with the converted entries.
                    _eventProcessor.SafeProcessJournalEntries(CreateJournalEntries(journalEvents), SynchronizationTaskName, ClientSynchronizationTaskFailureReasons.ClientInStoreVersionMismatch);
                    _logger.LogInformation($"{journalEvents.Count} unprocessed events have been processed successfully from In-Store Frontend Service.");
                }
            }
            catch (Exception ex)
            {
                LogExceptionAndShutdown(ex, "Issue processing events from In-Store Frontend Service.");
            }
        }

        /// <summary>
        /// Returns true only when rows were downloaded and saved. The out dictionary starts empty,
        /// so every false path hands back an empty map. If both maxima are 0 (a new location), it
        /// records an initial business date event and returns false. Equal maxima return false. If
        /// the service is ahead, e.g. local 12 and service 15, it downloads and saves the service's
        /// entries. If the local journal is ahead, the dictionary stays empty.
        /// </summary>
        private bool SaveJournalEventsLocally(out IDictionary<int, JournalRow> journalEvents)
        {
            journalEvents = new Dictionary<int, JournalRow>();
            try
            {
                var maxSequenceFromSdf = GetMaxSequenceFromSdf();
                var maxSequenceFromIsfs = GetMaxSequenceFromIsfs(maxSequenceFromSdf);
                //If both max sequences are 0, then there are no events on ISFS.
                if (maxSequenceFromIsfs == 0 && maxSequenceFromSdf == 0)
                {
                    _logger.LogInformation("SDF and In-Store Frontend Service both have a max sequence of 0. Creating and processing business date event for new location.");

                    //For a new location a business date event will be created with a sequence of 1.
                    var businessDateEvent = CreateBusinessDateEvent();
                    // Reported with Processed status; the method still returns false, so
                    // ProcessJournalEvents replays nothing for a new location.
                    _clientInterface.State.ReportEvent(businessDateEvent, JournalEntryStatus.Processed);
                    return false;
                }

                if (maxSequenceFromIsfs == maxSequenceFromSdf)
                {
                    _logger.LogInformation("In-Store Frontend Service and local journal events are in sync. Nothing to save locally");
                    return false;
                }

                if (maxSequenceFromIsfs > maxSequenceFromSdf)
                {
                    // The full-events request carries no sequence bound; ordering by sequence
                    // fixes the order in which the repository saves the rows.
                    var missingJournalEntries = _stateSynchronizationClient.GetJournalEntries().OrderBy(evt => evt.Sequence);
                    // The repository hands back the saved rows keyed by an int, and that key
                    // becomes the journal entry's key during replay.
                    journalEvents = _journalEntryRepository.SaveJournals(_dataAccess, missingJournalEntries);
                }
            }
            catch (Exception ex)
            {
                // Logs critically and requests shutdown, then rethrows, which sends the exception
                // on to ProcessJournalEvents.
                LogExceptionAndShutdown(ex, "Unable to get journal entries from In-Store Frontend Service.");
                throw;
            }

            return journalEvents.Count > 0;
        }

        /// <summary>
        /// Builds the first event for a location with empty shifts, employee jobs and reroute and
        /// display details. It is stamped with the current local time as business date, the current
        /// employee, location and terminal, sequence 1 and a local source.
        /// </summary>
        private BusinessDateEvent CreateBusinessDateEvent()
        {
            var newBusinessDateInformation = new NewBusinessDateDetails(new List<Shift>(), new RerouteKitchenDisplayDetails(), new RerouteKitchenQueueDetails(), new List<EmployeeJob>(), new OrderConfirmationDisplayDetails());

            var businessDateEvent = new BusinessDateEvent
                (
                    newBusinessDateInformation.ContinuingShifts,
                    newBusinessDateInformation.RerouteKitchenDisplayDetails,
                    newBusinessDateInformation.RerouteKitchenQueueDetails,
                    newBusinessDateInformation.EmployeeJobs,
                    newBusinessDateInformation.OrderConfirmationDisplayDetails)
            {
                BusinessDate = DateTime.Now,
                EmployeeId = _clientInterface.CurrentEmployeeId,
                LocationId = _clientInterface.LocationId,
                Sequence = 1,
                Source = EventSource.Local,
                TerminalId = _clientInterface.CurrentTerminalId,
                Version = 50.0160m
            };

            return businessDateEvent;
        }

        /// <summary>
        /// Shared end for fatal paths: one critical log with a common prefix, then a shutdown
        /// request; each caller decides whether to rethrow.
        /// </summary>
        private void LogExceptionAndShutdown(Exception ex, string error)
        {
            _logger.LogCritical(ex, "Failed to initialize state from In-Store Frontend Service journal. " + error);
            _applicationUtility.ShutdownApplication();
        }
    }
}
