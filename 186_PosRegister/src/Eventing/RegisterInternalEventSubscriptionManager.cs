/*
 * Wires the register's connection monitors, journaled state service, state synchronization client,
 * connection initialization manager and terminal information service to the handlers that react to
 * them. The constructor does no wiring itself. It fills two parallel lists of closures, one adding
 * each handler and one removing it, so that Subscribe and UnSubscribe can later attach and detach
 * the whole set in one pass. Some handlers are added only when the register runs as master. The
 * handler for connection initialization completing also starts the upgrade task, using an
 * HttpClient and WebProxy built from the current in-store client configuration when that
 * configuration holds a complete proxy entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Syrator.Messaging.Sqs;
using InStoreFrontendService.Client;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Connectivity;
using Pos.Register.Data;
using Pos.Register.DataLake;
using Pos.Register.DataTracking;
using Pos.Register.Hosting;
using Pos.Register.Interfaces.ViewModels;
using Pos.Register.Service;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.EventArguments;
using Pos.Windows.Eventing;
using IInStoreTopologyService = Pos.Windows.Interfaces.IInStoreTopologyService;
using Pos.Windows.Service;
using Enum = System.Enum;
using Guard = Pos.Utilities.Guard;
using Pos.Historical;
using Pos.Windows.Ordering;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Microsoft.Extensions.Logging;
using Pos.State.Persistence;
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using ChangesetService.Contracts;
using InStore.SignalR;
using Pos.Utilities;

namespace Pos.Register.Eventing
{
    /// <summary>
    /// Handles the subscriptions for the application
    /// </summary>
    public class RegisterInternalEventSubscriptionManager : IRegisterSubscriptionManager
    {
        /// <summary>
        /// Closures that attach handlers, run in insertion order by Subscribe. The matching removal
        /// closures are added alongside them in the list below, so the two lists must be extended
        /// together when a handler is added.
        /// </summary>
        private readonly IList<Action> _subscribeActions = new List<Action>();
        private readonly IList<Action> _unsubscribeActions = new List<Action>();
        private readonly ILogger<RegisterInternalEventSubscriptionManager> _logger;
        private readonly IClientInterface _clientInterface;
        private readonly IFeatureFlagValueService _featureFlagValues;
        private readonly IServiceManager _serviceManager;
        private readonly IInStoreClientConfigurationProvider _inStoreClientConfigurationProvider;

        /// <summary>
        /// initializes the object with registration for the event
        /// </summary>
        /// <param name="terminalInformationService"></param>
        /// <param name="clientInterface"></param>
        /// <param name="hostClientSynchronizationManager">The synchronization manager for the client as host.</param>
        /// <param name="serverClientSynchronizationManager">The synchronization manager for the client as client.</param>
        /// <param name="stateEventsPublisher">A class that can be used to publish a state updates to signalr</param>
        /// <param name="journaledStateService"></param>
        /// <param name="serviceManager"></param>
        /// <param name="connectivityViewModel"></param>
        /// <param name="registerConnectionsInitializationManager"></param>
        /// <param name="connectionManager"></param>
        /// <param name="inStoreTopologyService">The In Store Topology Service</param>
        /// <param name="featureFlagValues"></param>
        /// <param name="isMaster">Is in master mode.</param>
        /// <param name="logger"></param>
        /// <param name="inStoreClientConfigurationProvider"></param>
        /// <param name="primaryConnectionTypeSwitchingService"></param>
        public RegisterInternalEventSubscriptionManager(
             ITerminalInformationService terminalInformationService
            , IClientInterface clientInterface
            , IClientSynchronizationManager hostClientSynchronizationManager
            , IClientSynchronizationManager serverClientSynchronizationManager
            , IStateEventsPublisher stateEventsPublisher
            , IJournaledStateService journaledStateService
            , IServiceManager serviceManager
            , IConnectivityViewModel connectivityViewModel
            , IRegisterConnectionsInitializationManager registerConnectionsInitializationManager
            , IConnectionManager connectionManager
            , IInStoreTopologyService inStoreTopologyService
            , IFeatureFlagValueService featureFlagValues
            , bool isMaster
            , ILogger<RegisterInternalEventSubscriptionManager> logger
            , IInStoreClientConfigurationProvider inStoreClientConfigurationProvider
            , IPrimaryConnectionTypeSwitchingService primaryConnectionTypeSwitchingService
            , IStateSynchronizationClient stateSynchronizationClient
        )
        {
            // These fields are read later by TryStartUpgradeBmsTask and GetProxyInformation when
            // the initialization completes, not during construction.
            _clientInterface = clientInterface;
            _featureFlagValues = featureFlagValues;

            // The logger and configuration provider are checked here because they are only used
            // later, inside event handlers, where a null would otherwise surface far from its
            // cause.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _serviceManager = serviceManager;
            _inStoreClientConfigurationProvider = inStoreClientConfigurationProvider ?? throw new ArgumentNullException(nameof(inStoreClientConfigurationProvider));

            // The monitor is fetched once here, so every subscribe and unsubscribe closure for
            // server events targets this same object.
            var serverConnection = connectionManager.GetConnection(ConnectionPreference.ServerConnection).ConnectionMonitor;
            // Each handler is kept in a local variable so that the removal closure passes the same
            // delegate instance that was added, which is what lets -= find and remove it.
            EventHandler serverConnectionDisconnected = (sender, posEventArgs) => stateEventsPublisher.DisconnectedFromServer();
            _subscribeActions.Add(() => serverConnection.Disconnected += serverConnectionDisconnected);
            _unsubscribeActions.Add(() => serverConnection.Disconnected -= serverConnectionDisconnected);

            // Completing journaled state synchronization is reported as being connected to the
            // server.
            EventHandler journaledStateServiceOnStateSynchronized = (sender, posEventArgs) => stateEventsPublisher.ConnectedToServer();
            _subscribeActions.Add(() => journaledStateService.StateSynchronized += journaledStateServiceOnStateSynchronized);
            _unsubscribeActions.Add(() => journaledStateService.StateSynchronized -= journaledStateServiceOnStateSynchronized);

            // This monitor is only used by the master-only handler further down.
            var registerConnection = connectionManager.GetConnection(ConnectionPreference.RegisterConnection).ConnectionMonitor;

            // Setup events that are only applicable to a client as host
            if (isMaster)
            {
                // This service is validated only in master mode because every handler that uses it
                // is set up inside this branch.
                Guard.ArgumentNotNull(terminalInformationService, nameof(terminalInformationService));

                // DataSetHost.Instance is read each time the closure runs, not at construction, so
                // subscribe and unsubscribe both use whatever instance exists at that moment.
                EventHandler<PosEventArgs> dataSetHostInstanceOnEventReported =
                    (sender, posEventArgs) => terminalInformationService.HandleEventProcessed(posEventArgs.EventData);
                _subscribeActions.Add(() => DataSetHost.Instance.EventReported += dataSetHostInstanceOnEventReported);
                _unsubscribeActions.Add(() => DataSetHost.Instance.EventReported -= dataSetHostInstanceOnEventReported);

                EventHandler<TerminalInformationEventArgs> terminalInformationChanged =
                    (sender, evtArgs) =>
                    {
                        // Builds a status record from the event's status and terminal id. It is
                        // then wrapped with the employee id and token and published as one state
                        // update.
                        var ts = new Pos.State.Terminal.TerminalStatus
                        {
                            ClientStatus = evtArgs.Status,
                            Id = evtArgs.TerminalId
                        };

                        stateEventsPublisher.Publish(
                            new Pos.State.Terminal.TerminalStatusInfo(evtArgs.TerminalId, ts, evtArgs.EmployeeId, evtArgs.Token));
                    };
                _subscribeActions.Add(() => terminalInformationService.TerminalInformationChanged += terminalInformationChanged);
                _unsubscribeActions.Add(() => terminalInformationService.TerminalInformationChanged -= terminalInformationChanged);

                // Another terminal's status its host took (a kitchen's): the master's state takes it
                // and its terminal information service hands it on.
                EventHandler<Pos.State.Terminal.TerminalStatus> dataSetHostTerminalStatusReported = (sender, status) =>
                {
                    // The register's own terminal is skipped by forcing null. A null state is also
                    // produced when the client interface is not an IServiceHostRepository or has
                    // no state for the id. In all these cases the event is ignored.
                    var terminalState = status.Id == clientInterface.CurrentTerminalId ? null : (clientInterface as IServiceHostRepository)?.GetTerminalState(status.Id);
                    if (terminalState != null)
                    {
                        // The stored status is replaced before the service is told to refresh, so
                        // the update it reads carries the reported status.
                        terminalState.Status = status;
                        terminalInformationService.UpdateTerminalInformation(status.Id);
                    }
                };
                _subscribeActions.Add(() => DataSetHost.Instance.TerminalStatusReported += dataSetHostTerminalStatusReported);
                _unsubscribeActions.Add(() => DataSetHost.Instance.TerminalStatusReported -= dataSetHostTerminalStatusReported);

                // This is a second handler on the same Disconnected event. In master mode a
                // disconnect both publishes the state event and updates the connectivity view
                // model. Other registers only publish.
                EventHandler serverConnectionDisconnectedForConnectivityValue =
                    (sender, posEventArgs) => connectivityViewModel.HandleServicesDisconnected();
                _subscribeActions.Add(() => serverConnection.Disconnected += serverConnectionDisconnectedForConnectivityValue);
                _unsubscribeActions.Add(() => serverConnection.Disconnected -= serverConnectionDisconnectedForConnectivityValue);

                EventHandler clientManagerOnConnected = (sender, posEventArgs) =>
                {
                    // Synchronizes first, then asks the kitchen order service to persist. That
                    // service is resolved from the application provider when the event fires, and
                    // the null-conditional call skips it when it is not registered.
                    hostClientSynchronizationManager.Synchronize();
                    // Service is not available in host mode in a multi machine configuration in start up and need to send request in register start
                    PosApp.ServiceProvider.GetService<IKitchenOrder24HourZalnenorService>()?.PersistKDSOrdersOnRegisterStart();
                };
                _subscribeActions.Add(() => registerConnection.Connected += clientManagerOnConnected);
                _unsubscribeActions.Add(() => registerConnection.Connected -= clientManagerOnConnected);
            }

            // One delegate is attached to two sources, so state-dependent services are enabled
            // whenever either the journaled state service or the synchronization client reports
            // synchronization. The same instance is removed from both in UnSubscribe.
            EventHandler journaledStateServiceOnStateSynchronized2 = (sender, posEventArgs) => serviceManager.EnableStateDependentServices();
            _subscribeActions.Add(() => journaledStateService.StateSynchronized += journaledStateServiceOnStateSynchronized2);
            _subscribeActions.Add(() => stateSynchronizationClient.StateSynchronized += journaledStateServiceOnStateSynchronized2);
            _unsubscribeActions.Add(() => journaledStateService.StateSynchronized -= journaledStateServiceOnStateSynchronized2);
            _unsubscribeActions.Add(() => stateSynchronizationClient.StateSynchronized -= journaledStateServiceOnStateSynchronized2);

            // The view model's state-loaded handling follows only the journaled state service, not
            // the synchronization client.
            EventHandler journaledStateServiceOnStateSynchronized3 = (sender, posEventArgs) => connectivityViewModel.HandleStateLoaded();
            _subscribeActions.Add(() => journaledStateService.StateSynchronized += journaledStateServiceOnStateSynchronized3);
            _unsubscribeActions.Add(() => journaledStateService.StateSynchronized -= journaledStateServiceOnStateSynchronized3);

            // StateInitialized receives several handlers from this constructor. They are added in
            // this order: initialize state-dependent services, mark initialization successful,
            // update the view model, then refresh topology.
            EventHandler serviceManagerOnStateInitialized =
                (sender, posEventArgs) => serviceManager.InitializeStateDependentServices();
            _subscribeActions.Add(() => journaledStateService.StateInitialized += serviceManagerOnStateInitialized);
            _unsubscribeActions.Add(() => journaledStateService.StateInitialized -= serviceManagerOnStateInitialized);

            // A failed server connection is reported to the initialization manager. The view model
            // is separately attached to the same event further down.
            EventHandler<ConnectionFailedEventArgs> serverConnectionConnectionFailed =
                (sender, posEventArgs) => registerConnectionsInitializationManager.ServerConnectionFailed();
            _subscribeActions.Add(() => serverConnection.ConnectionFailed += serverConnectionConnectionFailed);
            _unsubscribeActions.Add(() => serverConnection.ConnectionFailed -= serverConnectionConnectionFailed);

            EventHandler journaledStateServiceStateInitialized =
                (sender, posEventArgs) => registerConnectionsInitializationManager.StateInitializedSuccessfully();
            _subscribeActions.Add(() => journaledStateService.StateInitialized += journaledStateServiceStateInitialized);
            _unsubscribeActions.Add(() => journaledStateService.StateInitialized -= journaledStateServiceStateInitialized);

            // RegisterConnectionsInitializationCompleted fans out to several handlers added below:
            // enabling connection-dependent services, server synchronization, the HasConnected
            // update, the upgrade task and primary pinging.
            EventHandler registerConnectionsInitializationManagerInitialized =
                (sender, posEventArgs) => serviceManager.EnableConnectionDependentServices();
            _subscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted += registerConnectionsInitializationManagerInitialized);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted -= registerConnectionsInitializationManagerInitialized);

            EventHandler serverConnectionInitialized =
                (sender, posEventArgs) => serviceManager.ServerConnectionInitialized();
            _subscribeActions.Add(() => registerConnectionsInitializationManager.ServerConnectionInitialized += serverConnectionInitialized);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.ServerConnectionInitialized -= serverConnectionInitialized);
            // Server-side synchronization starts only once connection initialization has
            // completed, not when the server connection alone is up.
            EventHandler serverClientSynchronizationManagerInitialized =
                (sender, posEventArgs) => serverClientSynchronizationManager.Synchronize();
            _subscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted += serverClientSynchronizationManagerInitialized);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted -= serverClientSynchronizationManagerInitialized);

            EventHandler journaledStateServiceInitialized =
                (sender, posEventArgs) => connectivityViewModel.HandleStateInitialized();
            _subscribeActions.Add(() => journaledStateService.StateInitialized += journaledStateServiceInitialized);
            _unsubscribeActions.Add(() => journaledStateService.StateInitialized -= journaledStateServiceInitialized);
            // Method groups are used directly here. Each += and -= creates a new delegate, but
            // delegates compare equal by target and method, so the removal still matches the one
            // that was added.
            _subscribeActions.Add(() => registerConnectionsInitializationManager.ConnectionAttemptToPrimaryFailed += connectivityViewModel.Connection_Disconnected);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.ConnectionAttemptToPrimaryFailed -= connectivityViewModel.Connection_Disconnected);

            // Same event as serverConnectionConnectionFailed above, so a single failure drives
            // both the initialization manager and the view model.
            _subscribeActions.Add(() => serverConnection.ConnectionFailed += connectivityViewModel.ServerConnection_ConnectionFailed);
            _unsubscribeActions.Add(() => serverConnection.ConnectionFailed -= connectivityViewModel.ServerConnection_ConnectionFailed);

            EventHandler registerConnectionsInitializationManagerInitialized2 =
                (sender, posEventArgs) =>
                {
                    // Update HasConnected for options if we're not master
                    var client = (PosWindowsClient)RegisterClient.Instance;
                    // Master mode is read from the running client when the event fires rather than
                    // from the constructor's isMaster argument.
                    if (client.IsMaster == false)
                    {
                        // Marks that this register has connected for the current business date.
                        inStoreTopologyService.UpdateHasConnectedForCurrentBusinessDate(true);
                    }
                };
            _subscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted += registerConnectionsInitializationManagerInitialized2);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted -= registerConnectionsInitializationManagerInitialized2);

            EventHandler journaledStateServiceInitialized2 = (sender, posEventArgs) =>
            {
                // Refresh topology if needed (if it wasn't refreshed before)
                inStoreTopologyService.RefreshInStoreTopologyAfterStateInitialized();
            };
            _subscribeActions.Add(() => journaledStateService.StateInitialized += journaledStateServiceInitialized2);
            _unsubscribeActions.Add(() => journaledStateService.StateInitialized -= journaledStateServiceInitialized2);

            // Routed through an instance method so the upgrade logic can read the feature flag,
            // configuration provider and client interface fields at the time initialization
            // completes.
            EventHandler registerConnectionsIniatializationManagerInitialized3 = (sender, eventArgs) =>
                                                                                    TryStartUpgradeBmsTask(sender, eventArgs);

            _subscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted += registerConnectionsIniatializationManagerInitialized3);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted -= registerConnectionsIniatializationManagerInitialized3);


            EventHandler registerConnectionsIniatializationManagerInitialized4 = (sender, eventArgs) =>
            {
                // The flag is read on every completion rather than once at construction, so a flag
                // change takes effect at the next completed initialization.
                if (_featureFlagValues.GetValue("Register.EnableBackupPrimary"))
                {
                    primaryConnectionTypeSwitchingService.StartPingingPrimaryRegisterConnection();
                }
            };

            _subscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted += registerConnectionsIniatializationManagerInitialized4);
            _unsubscribeActions.Add(() => registerConnectionsInitializationManager.RegisterConnectionsInitializationCompleted -= registerConnectionsIniatializationManagerInitialized4);
        }

        /// <summary>
        /// Reads the self-upgrade flag and builds proxy details from the configuration current at
        /// call time. It then hands everything to the service manager. The flag value is passed
        /// along rather than used to skip the call.
        /// </summary>
        private void TryStartUpgradeBmsTask(object sender, EventArgs eventArgs)
        {
            bool isEnabled = _featureFlagValues.GetValue("InStore.SyratorMaintenanceServicePerformsSelfUpgrade");
            // Both values come back null when the configuration lacks a usable proxy, and they are
            // passed on as null in that case.
            var (httpClient, webProxy) = GetProxyInformation(_inStoreClientConfigurationProvider.GetCurrentConfiguration());

            // An empty URL is passed when the global settings, internal web services or upgrade
            // URL are null.
            _serviceManager.TryStartUpgradeBmsTask(_clientInterface.LocationId, _clientInterface.CurrentTerminal, _clientInterface.GlobalSettings?.InternalWebServices?.UpgradeServiceUrl ?? string.Empty, _clientInterface, isEnabled, httpClient, webProxy);
        }

        /// <summary>
        /// Subscribes to all PosEvents
        /// </summary>
        public void Subscribe()
        {
            // Calling Subscribe twice attaches every handler twice, because events allow the same
            // delegate more than once. Each attached handler then runs once per attachment.
            foreach (var action in _subscribeActions)
            {
                action();
            }
        }

        /// <summary>
        /// Unsubscribes from all PosEvents
        /// </summary>
        public void UnSubscribe()
        {
            // Each removal takes off one attachment of its delegate. Removing a handler that was
            // never attached does nothing for ordinary events, so calling this before Subscribe is
            // harmless for those.
            foreach (var action in _unsubscribeActions)
            {
                action();
            }
        }

        /// <summary>
        /// Returns a proxy-backed HttpClient and its WebProxy only when host, a positive port,
        /// username and password are all present. Otherwise it returns a pair of nulls. For
        /// example, a port of 0, -1 or null yields (null, null) even when the other values are set.
        /// </summary>
        private (HttpClient httpClient, WebProxy webProxy) GetProxyInformation(Syrator.InStoreFrontendService.Contracts.InStoreClientConfiguration inStoreClientConfiguration)
        {
            var host = inStoreClientConfiguration?.AwsClientProxy?.Host;
            var port = inStoreClientConfiguration?.AwsClientProxy?.Port;

            // The null-conditional chain makes a missing configuration or a missing proxy section
            // fall into this branch through the empty host check.
            if (string.IsNullOrEmpty(host)
                || port is null or <= 0
                || string.IsNullOrEmpty(inStoreClientConfiguration?.AwsClientProxy?.Username)
                || string.IsNullOrEmpty(inStoreClientConfiguration?.AwsClientProxy?.Password))
            {
                var logMessage = "Cannot build proxy";
                // Only the first problem is named, checked in the order host, port, username,
                // password. If host and password are both missing, the log mentions only the host.
                if (string.IsNullOrEmpty(host))
                {
                    logMessage += "Following is null or empty: 'proxyHost'.";
                }
                else if (port is null or <= 0)
                {
                    logMessage += "Following is incorrect: 'proxyPort'.";
                }
                else if (string.IsNullOrEmpty(inStoreClientConfiguration?.AwsClientProxy?.Username))
                {
                    logMessage += "Following is null or empty: 'Username'.";
                }
                else if (string.IsNullOrEmpty(inStoreClientConfiguration?.AwsClientProxy?.Password))
                {
                    logMessage += "Following is null or empty: 'Password'.";
                }

                _logger.LogDebug(logMessage);

                return (null, null);
            }

            // The proxy credentials are taken from the configured username and password and
            // attached to the proxy, not to the requests.
            var networkCredential = new NetworkCredential(inStoreClientConfiguration?.AwsClientProxy?.Username, inStoreClientConfiguration?.AwsClientProxy?.Password);

            // The proxy address is built with the http scheme from the host and port that passed
            // the checks above.
            var webProxy = new WebProxy
            {
                Address = new Uri($"http://{host}:{port}"),
                Credentials = networkCredential
            };

            // A new client is created on every call. Passing true makes disposing the client also
            // dispose the handler, so whoever receives the client owns both.
            var httpClient = new HttpClient(new HttpClientHandler
            {
                Proxy = webProxy,
            }, true);

            // The password is parsed as a JWT only to read its expiry for the log. A password that
            // is not in JWT form has no expiry to report, and the client is still returned.
            string ttl;
            try
            {
                var jwt = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(networkCredential.Password);
                // ValidTo is the token's expiry as a DateTime. Here it is only turned into text
                // for the log message and is not checked against the current time.
                ttl = new DateTimeOffset(jwt.ValidTo).ToString();
            }
            catch (Exception)
            {
                ttl = "unknown";
            }

            // The log holds the proxy address and expiry text only. The credentials are not
            // written.
            _logger.LogDebug($"Complete building proxy HttpClient. URL: {webProxy.Address} TTL: {ttl}");

            return (httpClient, webProxy);
        }

    }
}
