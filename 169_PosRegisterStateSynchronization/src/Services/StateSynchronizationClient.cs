/*
 * Pushes the register's local journal to ISFS and pulls full events back. Initialize must run
 * before any other call, because it stores the client interface that supplies business date and
 * location and creates the ISFS service. SendJournalEntries works only when the feature flag
 * handler reports a primary register with a valid flag combination. It then asks ISFS for its
 * highest sequence, loads the missing local entries, packages them, sends each package, and raises
 * StateSynchronized. Every request carries a lazily resolved, cached group id, and errors from the
 * ISFS calls are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization.Interfaces;
using Pos.Windows;
using Pos.Windows.Service;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Syrator.Utilities.Common;
using Syrator.Services;
using InStoreFrontendService.TerminalClient.Services;

namespace Pos.Register.StateSynchronization.Services
{
    public class StateSynchronizationClient : IStateSynchronizationClient
    {
        /// <summary>
        /// Guid.Empty means not yet resolved, so SetGroupId keeps retrying until the provider
        /// returns a value.
        /// </summary>
        private Guid _groupId;
        /// <summary>
        /// Null until Initialize creates it.
        /// </summary>
        private ITerminalInStoreFrontendService _isfs;
        private readonly IJournalEntryRepository _journalEntryRepository;
        private readonly IJournalPackagingHandler _journalPackagingHandler;
        private readonly ILogger<IStateSynchronizationClient> _logger;
        /// <summary>
        /// Set by Initialize; read by every request builder for location id and, for queries, the
        /// business date.
        /// </summary>
        private IClientInterface _clientInterface;
        /// <summary>
        /// Raised only after every non-empty package has been sent without an exception.
        /// </summary>
        public event EventHandler StateSynchronized;

        public StateSynchronizationClient(
            ILogger<IStateSynchronizationClient> logger,
            IJournalEntryRepository journalEntryRepository,
            IJournalPackagingHandler journalPackagingHandler)
        {
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
            _journalPackagingHandler = journalPackagingHandler ?? throw new ArgumentNullException(nameof(journalPackagingHandler));
            _journalEntryRepository = journalEntryRepository;
            _groupId = Guid.Empty;
        }

        private GetFullEventsRequest CreateGetFullEventsRequest()
        {
            // Resolves the group id before building, so the request never carries a stale Empty
            // when the provider can supply one.
            SetGroupId();

            return new GetFullEventsRequest
            {
                BusinessDate = _clientInterface.State.BusinessDate,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };
        }

        private GetHighestSequenceRequest CreateGetHighestSequenceRequest()
        {
            SetGroupId();

            return new GetHighestSequenceRequest
            {
                BusinessDate = _clientInterface.State.BusinessDate,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };
        }

        /// <summary>
        /// Unlike the two query requests, the send command carries no business date, only rows,
        /// location and group id.
        /// </summary>
        private SendJournalEventsCommand CreateSendJournalEntriesRequest(List<JournalRow> journalRows)
        {
            SetGroupId();

            return new SendJournalEventsCommand
            {
                JournalRows = journalRows,
                LocationId = _clientInterface.LocationId,
                GroupId = _groupId
            };
        }

        /// <summary>
        /// A null reply is turned into an exception; the catch below logs every failure and
        /// rethrows it to the caller.
        /// </summary>
        public int GetHighestSequence()
        {
            try
            {
                var request = CreateGetHighestSequenceRequest();
                var highestSequenceReply = _isfs.GetHighestSequence(request);

                if (highestSequenceReply == null)
                {
                    _logger.LogError("Failed to get a reply from GetHighestSequence");
                    // Throwing rather than returning a default keeps SendJournalEntries from
                    // querying the repository with a made-up position of 0.
                    throw new ArgumentNullException(nameof(highestSequenceReply));
                }

                var highestSequenceNumber = highestSequenceReply.HighestSequenceNumber;
                _logger.LogInformation($"Highest Sequence received from ISFS: {highestSequenceNumber}");

                return highestSequenceReply.HighestSequenceNumber;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get highest sequence due to exception");
                throw;
            }
        }

        /// <summary>
        /// Returns the reply's Events list unchanged; only a null reply is rejected.
        /// </summary>
        public List<JournalRow> GetJournalEntries()
        {
            try
            {
                var getJournalEntriesReply = _isfs.GetFullEvents(CreateGetFullEventsRequest());

                if (getJournalEntriesReply == null)
                {
                    throw new ArgumentNullException(nameof(getJournalEntriesReply));
                }

                return getJournalEntriesReply.Events;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get journal entries from ISFS");
                throw;
            }
        }

        /// <summary>
        /// Resolved from the application-wide provider on each call, so primary status and flags
        /// are checked fresh for every send.
        /// </summary>
        private bool IsPrimaryAndIsFeatureFlagOn()
        {
            var synchronizationFeatureFlagHandler = PosApp.ServiceProvider.GetService<ISynchronizationFeatureFlagHandler>();
            return synchronizationFeatureFlagHandler.IsPrimaryAndValidFeatureFlagCombination();
        }

        /// <summary>
        /// If the check fails, the method only logs the message and returns without sending or
        /// raising the event. Example: ISFS reports 120, so the repository is asked for entries
        /// missing from position 120, and the packaging handler splits them into lists.
        /// </summary>
        public void SendJournalEntries(IDataAccess dataAccess, string logMessage)
        {
            _logger.LogInformation(logMessage);

            // This check sits outside the try, so its failures bypass the catch's log entry.
            if (IsPrimaryAndIsFeatureFlagOn())
            {
                try
                {
                    var highestSequence = GetHighestSequence();
                    // ToList materializes the sequence because the packaging handler takes a List.
                    var journalEntries = _journalEntryRepository.RetrieveAllMissingJournalEntries(dataAccess, highestSequence).ToList();
                    var packagesOfJournalEntries = _journalPackagingHandler.GetPackagedJournalEntries(journalEntries);

                    // Packages go out in the dictionary's enumeration order; this loop does no
                    // sorting by key.
                    foreach (var packageOfJournalEntries in packagesOfJournalEntries)
                    {
                        var singlePackageOfJournalEntries = packageOfJournalEntries.Value; 
                        if (singlePackageOfJournalEntries != null && singlePackageOfJournalEntries.Count > 0)
                        {
                            _logger.LogInformation($"Sending {packageOfJournalEntries.Value.Count} journal entries to ISFS");
                            // An exception here stops the loop; packages already sent stay sent,
                            // and StateSynchronized is not raised.
                            _isfs.SendJournalEvents(CreateSendJournalEntriesRequest(packageOfJournalEntries.Value));
                        }
                    }

                    StateSynchronized?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to Send Journal Events to ISFS");
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the Syrator service provider rather than PosApp's. A null group id maps back to
        /// Empty, so the next request tries again.
        /// </summary>
        private void SetGroupId()
        {
            if (_groupId == Guid.Empty)
            {
                _groupId = Syrator.Services.ServiceProvider.Instance.GetService<IGroupIdProvider>().GetGroupId() ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Calling this again replaces the client interface and the ISFS service but keeps any
        /// cached group id.
        /// </summary>
        public void Initialize(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory)
        {
            _clientInterface = clientInterface;
            _isfs = inStoreFrontendServiceFactory.CreateService();
        }
    }
}
