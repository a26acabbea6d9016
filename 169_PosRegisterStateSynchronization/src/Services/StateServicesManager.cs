/*
 * Starts and stops the register's state services once two readiness flags are set and the in-store
 * feature flags allow it. Callers set HasStateInitialized and HasAuthorizationTokenLoaded, then
 * call InitializeStateServices. If either flag is still false, that call does nothing, not even
 * checking its arguments. Otherwise the manager stores the client interface and frontend service
 * factory, subscribes to feature flag updates and re-evaluates on each update. A valid primary
 * combination initializes the synchronization client, journal service initializer and command
 * router; any other combination only stops the journal timer.
 */
using Syrator.Utilities.Common;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Windows.Service;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using System;

namespace Pos.Register.StateSynchronization.Services
{
    public class StateServicesManager : IStateServicesManager
    {
        private readonly IJournalServiceInitializer _journalServiceInitializer;
        private readonly IStateSynchronizationClient _stateSynchronizationClient;
        private readonly IClientPersistenceCommanderRouter _clientPersistenceCommanderRouter;
        private readonly ILogger<StateServicesManager> _logger;
        private readonly IInStoreFeatureFlagsService _inStoreFeatureFlagsService;
        private readonly IStateFeatureFlagHandler _stateFeatureFlagHandler;
        private IClientInterface _clientInterface;
        private IInStoreFrontendServiceFactory _inStoreFrontendServiceFactory;

        public bool HasStateInitialized { get; set; }

        public bool HasAuthorizationTokenLoaded { get; set; }

        public bool CanStartServices => HasStateInitialized && HasAuthorizationTokenLoaded;

        public StateServicesManager(IJournalServiceInitializer journalServiceInitializer, IStateSynchronizationClient stateSynchronizationClient, IClientPersistenceCommanderRouter clientPersistenceCommanderRouter, ILogger<StateServicesManager> logger, IInStoreFeatureFlagsService inStoreFeatureFlagsService, IStateFeatureFlagHandler stateFeatureFlagHandler)
        {
            _journalServiceInitializer = Guard.ArgumentNotNull(journalServiceInitializer, nameof(journalServiceInitializer));
            _stateSynchronizationClient = Guard.ArgumentNotNull(stateSynchronizationClient, nameof(stateSynchronizationClient));
            _clientPersistenceCommanderRouter = Guard.ArgumentNotNull(clientPersistenceCommanderRouter, nameof(clientPersistenceCommanderRouter));
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
            _inStoreFeatureFlagsService = Guard.ArgumentNotNull(inStoreFeatureFlagsService, nameof(inStoreFeatureFlagsService));
            _stateFeatureFlagHandler = Guard.ArgumentNotNull(stateFeatureFlagHandler, nameof(stateFeatureFlagHandler));
        }

        public void InitializeStateServices(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory)
        {
            if (CanStartServices)
            {
                _clientInterface = Guard.ArgumentNotNull(clientInterface, nameof(clientInterface));
                _inStoreFrontendServiceFactory = Guard.ArgumentNotNull(inStoreFrontendServiceFactory, nameof(inStoreFrontendServiceFactory));
                AttachFeatureFlagListener();
                StartStateServices();
            }
        }

        /// <summary>
        /// Attaches an event listener to feature flag service for when feature flags are set/updated.
        /// </summary>
        private void AttachFeatureFlagListener()
        {
            // Removing before adding means repeated calls to InitializeStateServices do not stack
            // handlers on the event.
            _inStoreFeatureFlagsService.FeatureFlagsUpdated -= OnFeatureFlagsUpdated;
            _inStoreFeatureFlagsService.FeatureFlagsUpdated += OnFeatureFlagsUpdated;
        }

        private void StartServices()
        {
            try
            {
                // The three Initialize calls share one try block, so if one throws the later ones
                // are skipped and the failure is only logged, not rethrown.
                _stateSynchronizationClient.Initialize(_clientInterface, _inStoreFrontendServiceFactory);
                _journalServiceInitializer.Initialize(_inStoreFrontendServiceFactory);
                _clientPersistenceCommanderRouter.Initialize(_inStoreFrontendServiceFactory);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to start State Services.");
            }
        }

        private void StopStateServices()
        {
            try
            {
                _journalServiceInitializer.StopTimer();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to stop State Services.");
            }
        }

        /// <summary>
        /// Each FeatureFlagsUpdated event repeats the full start-or-stop decision, so the
        /// Initialize calls run again on every update while the combination stays valid.
        /// </summary>
        private void OnFeatureFlagsUpdated(object sender, EventArgs args) => StartStateServices();

        private void StartStateServices()
        {
            // This check reads IsMaster on the flag handler, so the handler's own Initialize must
            // have run before services start.
            if (_stateFeatureFlagHandler.IsPrimaryAndValidFeatureFlagCombination())
            {
                StartServices();
                return;
            }
            StopStateServices();
        }
    }
}
