/*
 * Brings the register's local journal up to date with the server's before journal uploads begin.
 * Two handlers each set a flag: one runs when state is initialized and one when an authorization
 * token arrives. Whichever handler runs while the other flag is already set calls StartUp. StartUp
 * calls Initialize, which, when the import feature flag is on, compares the highest server
 * sequence with the local one for the current business date. It saves any newer server rows
 * locally and replays them through the event processor, then starts the timer and future-order
 * upload triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization.Interfaces;
using Pos.Register.StateSynchronization.Triggers;
using Pos.Windows;
using Pos.Windows.Eventing;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;
using Pos.State.Persistence;
using Pos.State.Events;

namespace Pos.Register.StateSynchronization.Services
{
    public class JournalServiceInitializer : IJournalServiceInitializer
    {
        private const string SynchronizationTaskName = "state service synchronization";
        private readonly IApplicationUtility _applicationUtility;
        private readonly IDataAccess _dataAccess;
        private readonly IEventProcessor _eventProcessor;
        private readonly IClientInterface _clientInterface;
        private readonly IJournalEntryRepository _journalEntryRepository;
        private readonly ILogger<JournalServiceInitializer> _logger;
        private readonly IStateSynchronizationClient _stateSynchronizationClient;
        private readonly ISynchronizationFeatureFlagHandler _synchronizationFeatureFlagHandler;
        /// <summary>
        /// Both flags must be true before StartUp runs; nothing in this class clears them.
        /// </summary>
        private bool _hasStateInitialized;
        private bool _hasAuthorizationToken;
        private readonly object _initLockObject = new object();

        public JournalServiceInitializer(
            IJournalEntryRepository journalEntryRepository, 
            IEventProcessor eventProcessor, 
            IApplicationUtility applicationUtility, 
            ISynchronizationFeatureFlagHandler synchronizationFeatureFlagHandler, 
            ILogger<JournalServiceInitializer> logger, 
            IClientInterface clientInterface, 
            IStateSynchronizationClient stateSynchronizationClient, 
            IDataAccess dataAccess)
        {
            _logger = logger;
            _journalEntryRepository = journalEntryRepository;
            _eventProcessor = eventProcessor;
            _applicationUtility = applicationUtility;
            _synchronizationFeatureFlagHandler = synchronizationFeatureFlagHandler;
            _stateSynchronizationClient = stateSynchronizationClient;
            _dataAccess = dataAccess;
            _clientInterface = clientInterface;
        }

        private bool CheckFeatureFlagOn()
        {
            return _synchronizationFeatureFlagHandler.EnableImportingJournalsFromIsfs();
        }

        public void OnStateInitialized(object sender, EventArgs e)
        {
            _hasStateInitialized = true;

            if (_hasAuthorizationToken)
            {
                StartUp();
            }
        }

        public void OnAuthorizationToken(object sender, EventArgs e)
        {
            _hasAuthorizationToken = true;

            if (_hasStateInitialized)
            {
                StartUp();
            }
        }

        /// <summary>
        /// The dictionary key becomes each JournalEntry's id. The event is rebuilt from the row's
        /// XML Data using the register's location and the row's source and sequence, and the row's
        /// status is cast to the local status enum.
        /// </summary>
        private IList<JournalEntry> CreateJournalEntries(IDictionary<int, JournalRow> journalRows)
        {
            return journalRows.Select(row => {

                var journalFromIsfs = row.Value;

                var eventBase = StatePersister.ReadEventFromXml(
                    journalFromIsfs.Data, 
                    _clientInterface.LocationId,
                    journalFromIsfs.Source, 
                    journalFromIsfs.Sequence);

                var journalEntry = new JournalEntry(
                    row.Key,
                    eventBase, 
                    journalFromIsfs.Sequence,
                    (Pos.State.Data.JournalEntryStatus)journalFromIsfs.Status);

                return journalEntry;
            }).ToList();
        }

        /// <summary>
        /// Logs and rethrows, so a server failure reaches Initialize's catch block, which shuts the
        /// application down.
        /// </summary>
        private int GetMaxSequenceFromIsfs()
        {
            try
            {
                return _stateSynchronizationClient.GetHighestSequence();
            }
            catch (Exception exception)
            {
                _logger.LogError("Failed to get a reply from GetHighestSequenceFromIsfs", exception);
                throw;
            }
        }

        /// <summary>
        /// Initialize handles its own failures, so the triggers are still resolved and started
        /// after it returns, even if it has already requested shutdown.
        /// </summary>
        private void StartUp()
        {
            Initialize();

            var serviceProvider = PosApp.ServiceProvider;

            // GetService returns null for an unregistered type, so both triggers must be
            // registered in PosApp.ServiceProvider or the next call throws.
            var uploadTimerTrigger = serviceProvider.GetService<IJournalUploadTimerTrigger>();
            uploadTimerTrigger.SetDataAccess(_dataAccess);

            uploadTimerTrigger.StartTimer();

            var futureOrderTriggerService = serviceProvider.GetService<IJournalUploadFutureOrderTrigger>();
            futureOrderTriggerService.SetDataAccess(_dataAccess);

            futureOrderTriggerService.MonitorFutureOrderEvents();
        }

        public void Initialize()
        {
            // With the flag off, nothing is imported or replayed, but StartUp still starts the
            // triggers.
            if (!CheckFeatureFlagOn()) return;

            try
            {
                if (SaveJournalEventsLocally(out IDictionary<int, JournalRow> journalEvents))
                {
                    // Reached only when at least one server row was saved; those rows are
                    // converted and replayed under the synchronization task name.
                    _eventProcessor.SafeProcessJournalEntries(CreateJournalEntries(journalEvents), SynchronizationTaskName, ClientSynchronizationTaskFailureReasons.UnableToProcessLocalEvents);

                    _logger.LogInformation(string.Format("{0} unprocessed events have been processed successfully.", journalEvents.Count));
                }
            }
            catch (Exception exception)
            {
                // Any failure in fetching, saving or replaying, including the rethrown ones below,
                // ends in application shutdown.
                _logger.LogError(exception, "Something went wrong while processing ISFS Journal Events in Register.sdf. Register will now shutdown.");

                _applicationUtility.ShutdownApplication();
            }
        }

        private int GetMaxSequenceFromSdf() => _journalEntryRepository.GetMaxJournalSequence(_dataAccess, _clientInterface.State.BusinessDate);

        /// <summary>
        /// Returns true only when server rows were saved. Equal maximum sequences mean the two
        /// sides are in sync, and a local maximum above the server's also saves nothing. If the
        /// server is ahead, for example at 42 with the local side at 40, every server entry for the
        /// current business date is fetched, ordered by sequence and saved. The repository's
        /// returned dictionary then becomes the output.
        /// </summary>
        private bool SaveJournalEventsLocally(out IDictionary<int, JournalRow> journalEvents)
        {
            journalEvents = new Dictionary<int, JournalRow>();

            try
            {
                int sequenceOnIsfs = GetMaxSequenceFromIsfs();

                int sequenceOnSdf = GetMaxSequenceFromSdf();

                if (sequenceOnIsfs == sequenceOnSdf)
                {
                    _logger.LogInformation("Server and local journal events are in sync. Nothing to save locally");
                    return false;
                }
                else if (sequenceOnIsfs > sequenceOnSdf)
                {
                    var journals = _stateSynchronizationClient.GetJournalEntries()
                                                              .Where(evt => evt.BusinessDate == _clientInterface.State.BusinessDate)
                                                              .OrderBy(evt => evt.Sequence);

                    journalEvents = _journalEntryRepository.SaveJournals(_dataAccess, journals);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError("Failed to save journal entries", exception);
                throw;
            }

            return journalEvents.Count > 0;
        }
    }
}
