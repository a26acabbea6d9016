/*
 * Talks to the In-Store Frontend Service on behalf of the register's journal synchronization, and
 * Initialize must run first to supply the client interface and create the service proxy that every
 * request uses. The read methods (highest sequence, full events) serve the startup download. The
 * send methods ask for a highest sequence and have the repository pick the local entries missing
 * relative to it. They package those entries and send each non-empty package, raising
 * StateSynchronized afterwards unless end of day is running. The end-of-day path also requires all
 * persisted commands to succeed, then repeats the upload toward SQL Server, whose failures are
 * only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Syrator.Utilities.Common;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Repository;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.StateSynchronization.Services.Synchronization
{
    public class StateSynchronizationClient : IStateSynchronizationClient
    {
        private IClientInterface _clientInterface;
        /// <summary>
        /// Resolved lazily by SetGroupId and reused for later requests; while the provider returns
        /// null it stays Guid.Empty and is looked up again on the next request.
        /// </summary>
        private Guid _groupId;
        /// <summary>
        /// Service proxy created in Initialize; null until then.
        /// </summary>
        private ITerminalInStoreFrontendService _isfs;
        private readonly IJournalEntryRepository _journalEntryRepository;
        private readonly IJournalPackagingHandler _journalPackagingHandler;
        private readonly ILogger<IStateSynchronizationClient> _logger;
        private readonly IPersistedCommandService _persistedCommandService;

        /// <summary>
        /// Raised after a normal upload pass, not while end of day is running.
        /// </summary>
        public event EventHandler StateSynchronized;

        public StateSynchronizationClient(ILogger<IStateSynchronizationClient> logger,
            IJournalEntryRepository journalEntryRepository,
            IJournalPackagingHandler journalPackagingHandler,
            IPersistedCommandService persistedCommandService)
        {
            // Logger, packaging handler and persisted command service must be non-null; the
            // repository is stored without a check.
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
            _journalPackagingHandler = journalPackagingHandler ?? throw new ArgumentNullException(nameof(journalPackagingHandler));
            _journalEntryRepository = journalEntryRepository;
            _groupId = Guid.Empty;
            _persistedCommandService = persistedCommandService ?? throw new ArgumentNullException(nameof(persistedCommandService));
        }

        /// <summary>
        /// Uses DateTime.MinValue as the business date rather than the state's current one, as the
        /// without-business-date sequence request does.
        /// </summary>
        private GetFullEventsRequest CreateGetFullEventsRequest()
        {
            SetGroupId();
            var getFullEventsRequest = new GetFullEventsRequest
            {
                BusinessDate = DateTime.MinValue,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };

            return getFullEventsRequest;
        }

        /// <summary>
        /// Scoped to the state's current business date; also reused for the SQL Server
        /// highest-sequence query.
        /// </summary>
        private GetHighestSequenceRequest CreateGetHighestSequenceRequest()
        {
            SetGroupId();
            var getHighestSequenceRequest = new GetHighestSequenceRequest
            {
                BusinessDate = _clientInterface.State.BusinessDate,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };

            return getHighestSequenceRequest;
        }

        private GetHighestSequenceRequest CreateGetHighestSequenceWithoutBusinessDateRequest()
        {
            SetGroupId();
            var getHighestSequenceRequest = new GetHighestSequenceRequest
            {
                BusinessDate = DateTime.MinValue,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };

            return getHighestSequenceRequest;
        }

        private SendJournalEventsCommand CreateSendJournalEntriesRequest(List<JournalRow> journalRows)
        {
            SetGroupId();
            var sendJournalEntriesRequest = new SendJournalEventsCommand
            {
                JournalRows = journalRows,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };

            return sendJournalEntriesRequest;
        }

        /// <summary>
        /// A null reply is turned into an exception. That exception and any call failure are logged
        /// here and rethrown, so callers choose the fallback.
        /// </summary>
        public int GetHighestSequence()
        {
            try
            {
                var getHighestSequenceRequest = CreateGetHighestSequenceRequest();
                var highestSequenceReply = _isfs.GetHighestSequence(getHighestSequenceRequest);
                if (highestSequenceReply == null)
                {
                    _logger.LogError("Failed to get a reply from GetHighestSequence");
                    throw new ArgumentNullException("highestSequenceReply");
                }

                var highestSequence = highestSequenceReply.HighestSequenceNumber;
                _logger.LogInformation("Highest Sequence received from ISFS: {HighestSequence}", highestSequence);

                return highestSequence;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get highest sequence due to exception");
                throw;
            }
        }

        /// <summary>
        /// Same flow as GetHighestSequence but with DateTime.MinValue as business date;
        /// JournalServiceInitializer calls it when the local maximum is not positive.
        /// </summary>
        public int GetHighestSequenceWithoutBusinessDate()
        {
            try
            {
                var getHighestSequenceRequest = CreateGetHighestSequenceWithoutBusinessDateRequest();
                var highestSequenceReply = _isfs.GetHighestSequence(getHighestSequenceRequest);
                if (highestSequenceReply == null)
                {
                    _logger.LogError("Failed to get a reply from GetHighestSequence");
                    throw new ArgumentNullException("highestSequenceReply");
                }

                var highestSequence = highestSequenceReply.HighestSequenceNumber;
                _logger.LogInformation("Highest Sequence received from ISFS: {HighestSequence}", highestSequence);

                return highestSequence;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get highest sequence due to exception");
                throw;
            }
        }

        /// <summary>
        /// Returns the reply's Events list as received; a null reply throws, and every failure is
        /// logged and rethrown.
        /// </summary>
        public List<JournalRow> GetJournalEntries()
        {
            try
            {
                var getJournalEntriesRequest = CreateGetFullEventsRequest();
                var getJournalEntriesReply = _isfs.GetFullEvents(getJournalEntriesRequest);
                if (getJournalEntriesReply == null)
                {
                    throw new ArgumentNullException("getJournalEntriesReply");
                }

                return getJournalEntriesReply.Events;
            }
            catch (Exception ex)
            {
                _logger.LogError("Failed to get journal entries from ISFS", ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the state all requests depend on; calling it again replaces the proxy with a new
        /// one from the factory.
        /// </summary>
        public void Initialize(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory)
        {
            _clientInterface = clientInterface;

            _isfs = inStoreFrontendServiceFactory.CreateService(); 
        }

        /// <summary>
        /// Resolves the feature flag handler from the application's service provider on each call.
        /// </summary>
        private bool IsPrimaryAndIsFeatureFlagOn()
        {
            return ((IServiceProvider)PosApp.ServiceProvider).GetService<IStateFeatureFlagHandler>().IsPrimaryAndValidFeatureFlagCombination();
        }

        /// <summary>
        /// Does nothing unless the primary and feature-flag check passes. Persisted commands are
        /// processed before the upload, and a failure in either step is logged and rethrown.
        /// </summary>
        public void SendJournalEntries(Pos.Register.Interfaces.DataAccess.IDataAccess dataAccess, string logMessage)
        {
            if (IsPrimaryAndIsFeatureFlagOn())
            {
                _logger.LogInformation(logMessage);

                try
                {
                    _persistedCommandService.ProcessFromPersistedData();

                    SendJournalEntries(dataAccess);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to Send Journal Events to ISFS");
                    throw;
                }
            }
        }

        /// <summary>
        /// Uploads against the service's own highest sequence. For example, if the service reports
        /// 40, the repository is asked for the local entries missing relative to 40. The packaging
        /// handler splits them into sets, and each set goes out as one SendJournalEvents command
        /// with location and group id. Null or empty sets are skipped, so sets of 20, 0 and 5 rows
        /// make two calls.
        /// </summary>
        private void SendJournalEntries(Pos.Register.Interfaces.DataAccess.IDataAccess dataAccess)
        {
            var highestSequenceFromISFS = GetHighestSequence();

            var nonNetworkJournalEntries = _journalEntryRepository.RetrieveAllMissingJournalEntries(dataAccess, highestSequenceFromISFS).ToList();

            var packagedJournalEntries = _journalPackagingHandler.GetPackagedJournalEntries(nonNetworkJournalEntries);

            foreach (var journalEntrySet in packagedJournalEntries)
            {
                List<JournalRow> rowsToSend = journalEntrySet.Value;

                if (rowsToSend == null || rowsToSend.Count == 0)
                {
                    continue;
                }

                _logger.LogInformation("Sending {PackageEntryCount} journal entries to ISFS", journalEntrySet.Value.Count);
                _isfs.SendJournalEvents(CreateSendJournalEntriesRequest(journalEntrySet.Value));
            }

            // StateSynchronized is not raised while end of day is running.
            if (!_clientInterface.State.EndOfDayRunning)
            {
                StateSynchronized?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stricter than SendJournalEntries: TryProcessFromPersistedData must report success, or
        /// the upload is aborted with InvalidOperationException, which the catch logs and rethrows.
        /// The SQL Server upload runs last and swallows its own errors, so only the first two steps
        /// can make this call throw.
        /// </summary>
        public void SendJournalEntriesAtEndOfDay(Pos.Register.Interfaces.DataAccess.IDataAccess dataAccess, string logMessage)
        {
            if (IsPrimaryAndIsFeatureFlagOn())
            {
                _logger.LogInformation(logMessage);

                try
                {
                    if (!_persistedCommandService.TryProcessFromPersistedData())
                    {
                        throw new InvalidOperationException("Failed to send up remaining Persistence Commands");
                    }

                    SendJournalEntries(dataAccess);
                    _logger.LogInformation("Attempting to send journal entries to SQL Server via ISFS");
                    TrySendJournalEntriesToSQLServer(dataAccess);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to Send Journal Events to ISFS");
                    throw;
                }
            }
        }

        private void SetGroupId()
        {
            if (_groupId == Guid.Empty)
            {
                // A null group id is stored as Guid.Empty, so the lookup repeats on the next
                // request.
                _groupId = Syrator.Services.ServiceProvider.Instance.GetService<IGroupIdProvider>().GetGroupId() ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Best-effort upload of the journal to SQL Server through the service. It is skipped with
        /// a debug log when the flag handler is missing (null result) or the flag is off. Otherwise
        /// it runs inside a log scope carrying a fresh correlation id. Every exception, including a
        /// failed highest-sequence query, is logged and not rethrown.
        /// </summary>
        public void TrySendJournalEntriesToSQLServer(Pos.Register.Interfaces.DataAccess.IDataAccess dataAccess, string logMessage = "")
        {
            try
            {
                var logContext = new Dictionary<string, string>() { { "SendJournalEntriesToSQLServer_CorrelationId", Guid.NewGuid().ToString() } };
                var featureFlagOn = ((IServiceProvider)PosApp.ServiceProvider).GetService<IStateFeatureFlagHandler>()?.IsSendJournalEntriesToSQLServerOn();
                if (featureFlagOn == null || !featureFlagOn.Value)
                {
                    _logger.LogDebug("Will not send journal entries to SQL Server via ISFS where feature flag handler is: {featureFlagHandlerIsNull}", (featureFlagOn == null));
                    return;
                }
                using (_logger.BeginScope(logContext))
                {
                    _logger.LogInformation(logMessage);

                    // The gap is measured against SQL Server's highest sequence for the current
                    // business date, not the service journal's, so this pass can select a
                    // different set of entries than SendJournalEntries.
                    var highestSequenceFromSQLServer = GetHighestSequenceFromSQLServer();

                    var nonNetworkJournalEntries = _journalEntryRepository.RetrieveAllMissingJournalEntries(dataAccess, highestSequenceFromSQLServer).ToList();

                    var packagedJournalEntries = _journalPackagingHandler.GetPackagedJournalEntries(nonNetworkJournalEntries);

                    foreach (var journalEntrySet in packagedJournalEntries)
                    {
                        List<JournalRow> rowsToSend = journalEntrySet.Value;

                        if (rowsToSend == null || rowsToSend.Count == 0)
                        {
                            continue;
                        }

                        _logger.LogInformation("Sending {PackageEntryCount} journal entries from SQL Server via ISFS", journalEntrySet.Value.Count);
                        _isfs.SendJournalEventsToSQLServer(CreateSendJournalEntriesRequest(journalEntrySet.Value));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to send Journal Entries to SQL Server, silently failing...");
            }
        }

        /// <summary>
        /// Same pattern as GetHighestSequence, sending the business-date request to the SQL Server
        /// query; its rethrow is caught by TrySendJournalEntriesToSQLServer.
        /// </summary>
        private int GetHighestSequenceFromSQLServer()
        {
            try
            {
                var getHighestSequenceRequest = CreateGetHighestSequenceRequest();
                var highestSequenceReply = _isfs.GetHighestSequenceFromSQLServer(getHighestSequenceRequest);
                if (highestSequenceReply == null)
                {
                    _logger.LogError("Failed to get a reply from GetHighestSequenceFromSQLServer");
                    throw new ArgumentNullException("highestSequenceReply");
                }

                var highestSequence = highestSequenceReply.HighestSequenceNumber;
                _logger.LogInformation("Highest Sequence from SQL Server received from ISFS: {HighestSequence}", highestSequence);

                return highestSequence;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get highest sequence from SQL Server due to exception");
                throw;
            }
        }
    }
}
