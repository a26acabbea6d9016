/*
 * Routes events from the state processor, client, synchronization services and connection monitors
 * into handlers that update terminal status, connectivity views and a shared connection event
 * service. The constructor only builds paired subscribe and unsubscribe closures, so no handler
 * runs until Subscribe runs the stored subscribe actions, and UnSubscribe later removes them.
 * Connection-monitor handlers are kept in their own lists because they are bound to the monitor
 * instances that exist when the lists are built. When the connection manager raises
 * ConnectionsChanged, those handlers are detached, rebuilt against the new monitors and attached
 * again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Client;
using Pos.State.Processing;
using Pos.Windows.Connectivity;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Service;
using Pos.Windows.Tasks;
using Pos.Windows.ViewModels;

namespace Pos.Windows.Eventing
{
    public class WindowsInternalEventSubscriptionManager : IWindowSubscriptionManager
    {
        private readonly StateProcessor _stateProcessor;
        private readonly PosWindowsClient _client;
        private readonly IApplicationService _applicationService;
        private readonly IServiceManager _serviceManager;
        private readonly IConnectionManager _connectionManager;
        private readonly IBaseConnectivityModel _connectivityViewModel;
        private readonly IClientSynchronizationTaskStatusPublisher _clientSynchronizationTaskStatusPublisher;
        private readonly IClientSynchronizationManager _clientSynchronizationManager;
        private readonly IEventProcessor _eventProcessor;
        private readonly ITerminalStatusService _terminalStatusService;
        private readonly ISimpleStateService _stateService;
        private readonly Pos.State.ILocationState _locationState;
        private readonly IInStoreStatusService _inStoreStatusService;
        private readonly ITerminalStatusMonitor _terminalStatusMonitor;
        private readonly ILogger<WindowsInternalEventSubscriptionManager> _logger;
        private readonly IConnectionEventService _connectionEventService;

        /// <summary>
        /// Built once in the constructor and never cleared. The entry at each index attaches the
        /// same delegate instance that the entry at that index in _unsubscribeActions removes,
        /// which is what makes the removal work.
        /// </summary>
        readonly IList<Action> _subscribeActions = new List<Action>();
        readonly IList<Action> _unsubscribeActions = new List<Action>();

        /// <summary>
        /// Cleared and refilled on every ConnectionsChanged, so these always refer to the monitors
        /// returned by the latest GetConnection calls.
        /// </summary>
        private readonly IList<Action> _connectionSubscribeActions = new List<Action>();
        private readonly IList<Action> _connectionUnsubscribeActions = new List<Action>();

        public WindowsInternalEventSubscriptionManager(
            StateProcessor stateProcessor,
            PosWindowsClient client,
            IApplicationService applicationService,
            IServiceManager serviceManager,
            IConnectionManager connectionManager,
            IBaseConnectivityModel connectivityViewModel,
            IClientSynchronizationTaskStatusPublisher clientSynchronizationTaskStatusPublisher,
            IClientSynchronizationManager clientSynchronizationManager,
            IEventProcessor eventProcessor,
            ITerminalStatusService terminalStatusService,
            ISimpleStateService stateService,
            Pos.State.ILocationState locationState,
            IInStoreStatusService inStoreStatusService,
            ITerminalStatusMonitor terminalStatusMonitor,
            ILogger<WindowsInternalEventSubscriptionManager> logger)
        {
            // Only the logger is null-checked. A null for any other dependency surfaces later,
            // when a handler or subscribe action dereferences it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _stateProcessor = stateProcessor;
            _client = client;
            _applicationService = applicationService;
            _serviceManager = serviceManager;
            _connectionManager = connectionManager;
            _connectivityViewModel = connectivityViewModel;
            _clientSynchronizationTaskStatusPublisher = clientSynchronizationTaskStatusPublisher;
            _clientSynchronizationManager = clientSynchronizationManager;
            _eventProcessor = eventProcessor;
            _terminalStatusService = terminalStatusService;
            _stateService = stateService;
            _locationState = locationState;
            _inStoreStatusService = inStoreStatusService;
            _terminalStatusMonitor = terminalStatusMonitor;
            // Attached directly rather than through the action lists. It stays attached across
            // Subscribe and UnSubscribe, so monitor swaps are tracked for the whole lifetime of
            // the object.
            _connectionManager.ConnectionsChanged += ConnectionManager_ConnectionsChanged;

            // Resolved from the static service provider, not injected. GetService returns null
            // when nothing is registered, and every handler below calls Raise methods on this
            // field without a null check.
            _connectionEventService = PosApp.ServiceProvider.GetService<IConnectionEventService>();

            // Dereferences the server and register connections immediately, so both must be
            // available from the connection manager when this object is constructed.
            InitializeConnectionEventSubscriptions();

            // Forwards each processed state event to the client together with the state as it was
            // before the event was applied.
            EventHandler<EventProcessedEventArgs> stateClientEventProcessed = (sender, eventArgs) =>
            {
                client.PublishStateEvent(eventArgs.Event, eventArgs.Options, eventArgs.PreModifiedState);
            };
            // The lambda captures the local delegate, so the add and the remove act on one
            // instance; a fresh lambda in the remove would not detach anything.
            _subscribeActions.Add(() => stateProcessor.EventProcessed += stateClientEventProcessed);
            _unsubscribeActions.Add(() => stateProcessor.EventProcessed -= stateClientEventProcessed);

            // Events processed by the client are passed to the application service with their
            // original options.
            EventHandler<PosEventArgs> eventProcessed = (sender, eventArgs) =>
            {
                applicationService.ProcessEvent(eventArgs.EventData, eventArgs.Options);
            };

            _subscribeActions.Add(() => client.EventProcessed += eventProcessed);
            _unsubscribeActions.Add(() => client.EventProcessed -= eventProcessed);

            // A failed synchronization task is reported both to the connectivity view model and to
            // the in-store status service before the shared failure event is raised.
            EventHandler<ClientSynchronizationTaskStatusEventArgs> clientSynchronizationTaskFailure = (sender, posEventArgs) =>
            {
                connectivityViewModel.HandleClientSynchronizationTaskFailed(posEventArgs.TaskName, posEventArgs.FailureReason.Value, posEventArgs.Details);
                inStoreStatusService.HandleClientSynchronizationTaskFailed(posEventArgs.TaskName, posEventArgs.FailureReason.Value, posEventArgs.Details);
                _connectionEventService.RaiseSynchronizationFailed();
            };

            _subscribeActions.Add(() => clientSynchronizationTaskStatusPublisher.ClientSynchronizationTaskFailure += clientSynchronizationTaskFailure);
            _unsubscribeActions.Add(() => clientSynchronizationTaskStatusPublisher.ClientSynchronizationTaskFailure -= clientSynchronizationTaskFailure);

            // An event-processing failure is treated as lost state synchronization, not just as a
            // single bad event.
            EventHandler eventProcessingFailed = (sender, posEventArgs) =>
            {
                clientSynchronizationManager.HandleStateSychronizationLost();
                _connectionEventService.RaiseSynchronizationFailed();
            };

            _subscribeActions.Add(() => eventProcessor.EventProcessingFailed += eventProcessingFailed);
            _unsubscribeActions.Add(() => eventProcessor.EventProcessingFailed -= eventProcessingFailed);

            // Successful state synchronization moves the terminal status forward and announces
            // that the terminal is synchronized.
            EventHandler stateSynchronized = (sender, posEventArgs) =>
            {
                terminalStatusService.HandleSynchronizationSuccess();
                _connectionEventService.RaiseSynchronized();
            };

            _subscribeActions.Add(() => stateService.StateSynchronized += stateSynchronized);
            _unsubscribeActions.Add(() => stateService.StateSynchronized -= stateSynchronized);

            EventHandler clientSynchonizationFailed = (sender, posEventArgs) =>
            {
                terminalStatusService.HandleSynchronizationFailure();
                _connectionEventService.RaiseSynchronizationFailed();
            };

            _subscribeActions.Add(() => clientSynchronizationManager.ClientSynchronizationFailed += clientSynchonizationFailed);
            _unsubscribeActions.Add(() => clientSynchronizationManager.ClientSynchronizationFailed -= clientSynchonizationFailed);

            // A restored task is reported only to the in-store status service; the connectivity
            // view model is not told here.
            EventHandler<ClientSynchronizationTaskStatusEventArgs> clientSynchronizationTaskRestored = (sender, posEventArgs) =>
            {
                inStoreStatusService.HandleClientSynchronizationTaskRestored(posEventArgs.TaskName, posEventArgs.FailureReason.Value, posEventArgs.Details);
                _connectionEventService.RaiseSynchronized();
            };

            _subscribeActions.Add(() => clientSynchronizationTaskStatusPublisher.ClientSynchronizationTaskRestored += clientSynchronizationTaskRestored);
            _unsubscribeActions.Add(() => clientSynchronizationTaskStatusPublisher.ClientSynchronizationTaskRestored -= clientSynchronizationTaskRestored);

            EventHandler stateInitialized = (sender, posEventArgs) =>
            {
                _connectionEventService.RaiseStateInitialized();
            };

            _subscribeActions.Add(() => stateService.StateInitialized += stateInitialized);
            _unsubscribeActions.Add(() => stateService.StateInitialized -= stateInitialized);
        }

        private void InitializeConnectionEventSubscriptions()
        {
            // Held in locals that the closures capture, so these handlers keep pointing at these
            // monitor instances even after the connection manager replaces them.
            var serverConnectionMonitor = _connectionManager.GetConnection(ConnectionPreference.ServerConnection).ConnectionMonitor;
            var registerConnectionMonitor = _connectionManager.GetConnection(ConnectionPreference.RegisterConnection).ConnectionMonitor;

            // Both this handler and connectionlost attach to the server Disconnected event. One
            // server disconnect therefore disables connection-dependent services, tells the
            // synchronization manager the connection is lost, and raises Disconnected twice, in
            // subscription order.
            EventHandler disconnected = (sender, posEventArgs) =>
            {
                _serviceManager.DisableConnectionDependentServices();
                _connectionEventService.RaiseDisconnected();
            };

            _connectionSubscribeActions.Add(() => serverConnectionMonitor.Disconnected += disconnected);
            _connectionUnsubscribeActions.Add(() => serverConnectionMonitor.Disconnected -= disconnected);

            // Reconnecting to the server starts a Connection-type synchronization before Connected
            // is announced.
            EventHandler connected = (sender, posEventArgs) =>
            {
                _clientSynchronizationManager.Synchronize(SynchronizationType.Connection);
                _connectionEventService.RaiseConnected();
            };

            _connectionSubscribeActions.Add(() => serverConnectionMonitor.Connected += connected);
            _connectionUnsubscribeActions.Add(() => serverConnectionMonitor.Connected -= connected);

            // A failed server connection is handled as lost, but connection-dependent services are
            // not disabled here, unlike on Disconnected.
            EventHandler<ConnectionFailedEventArgs> connectionFailed = (sender, posEventArgs) =>
            {
                _clientSynchronizationManager.HandleConnectionLost();
                _connectionEventService.RaiseConnectionFailed();
            };

            _connectionSubscribeActions.Add(() => serverConnectionMonitor.ConnectionFailed += connectionFailed);
            _connectionUnsubscribeActions.Add(() => serverConnectionMonitor.ConnectionFailed -= connectionFailed);

            EventHandler connectionlost = (sender, posEventArgs) =>
            {
                _clientSynchronizationManager.HandleConnectionLost();
                _connectionEventService.RaiseDisconnected();
            };

            _connectionSubscribeActions.Add(() => serverConnectionMonitor.Disconnected += connectionlost);
            _connectionUnsubscribeActions.Add(() => serverConnectionMonitor.Disconnected -= connectionlost);


            // Register-monitor events are forwarded to the connectivity view model with their
            // original sender and args, then mirrored to the shared service.
            EventHandler clientInService = (sender, posEventArgs) =>
            {
                _connectivityViewModel.Connection_Connected(sender, posEventArgs);
                _connectionEventService.RaiseConnected();
            };

            _connectionSubscribeActions.Add(() => registerConnectionMonitor.Connected += clientInService);
            _connectionUnsubscribeActions.Add(() => registerConnectionMonitor.Connected -= clientInService);

            EventHandler<ConnectionFailedEventArgs> clientOutOfService = (sender, posEventArgs) =>
            {
                _connectivityViewModel.Connection_ConnectionFailed(sender, posEventArgs);
                _connectionEventService.RaiseConnectionFailed();
            };

            _connectionSubscribeActions.Add(() => registerConnectionMonitor.ConnectionFailed += clientOutOfService);
            _connectionUnsubscribeActions.Add(() => registerConnectionMonitor.ConnectionFailed -= clientOutOfService);

            EventHandler clientOutOfService2 = (sender, posEventArgs) =>
            {
                _connectivityViewModel.Connection_Disconnected(sender, posEventArgs);
                _connectionEventService.RaiseDisconnected();
            };

            _connectionSubscribeActions.Add(() => registerConnectionMonitor.Disconnected += clientOutOfService2);
            _connectionUnsubscribeActions.Add(() => registerConnectionMonitor.Disconnected -= clientOutOfService2);

            // On connection status change, update terminal status accordingly.
            EventHandler serverStatusChanged = (sender, posEventArgs) =>
            {
                // Attached to the register monitor but reads the server monitor's data-center
                // flag. For example, if the flag is false, both the status service and the monitor
                // are put into the disconnect state. If it is true and the status is Offline, the
                // terminal is marked synchronized and connected. If it is true and the status is
                // any other value, nothing changes.
                if (!serverConnectionMonitor.IsConnectedToDataCenter)
                {
                    _terminalStatusService.HandleDisconnect();
                    _terminalStatusMonitor.HandleDisconnect();
                }
                else if (_terminalStatusService.CurrentStatus == Clients.ClientStatus.Offline || _terminalStatusService.CurrentStatus == Clients.ClientStatus.Disconnected)
                {
                    // If either call throws, the error is logged and only the status service is
                    // sent back to disconnected. The status monitor keeps whatever state it
                    // reached, even when HandleSynchronizationSuccess succeeded and only
                    // HandleConnected failed.
                    try
                    {
                        _terminalStatusService.HandleSynchronizationSuccess();
                        _terminalStatusMonitor.HandleConnected();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, $"Failed Connection Test on Connection Status Update by method {nameof(_terminalStatusService.HandleSynchronizationSuccess)}, Setting Connection Status to OFFLINE");
                        _terminalStatusService.HandleDisconnect();
                    }
                }

            };

            _connectionSubscribeActions.Add(() => registerConnectionMonitor.ServerStatusChanged += serverStatusChanged);
            _connectionUnsubscribeActions.Add(() => registerConnectionMonitor.ServerStatusChanged -= serverStatusChanged);
        }

        /// <summary>
        /// The order matters here. The old unsubscribe closures are the only references to the old
        /// monitors and delegates, so they must run before the lists are cleared, or the old
        /// handlers would stay attached. The new handlers are attached even if Subscribe has not
        /// yet been called.
        /// </summary>
        private void ConnectionManager_ConnectionsChanged(object sender, EventArgs e)
        {
	        UnSubscribeConnectionEvents();
	        _connectionUnsubscribeActions.Clear();
	        _connectionSubscribeActions.Clear();

            InitializeConnectionEventSubscriptions();

	        SubscribeConnectionEvents();
        }

        /// <summary>
        /// Runs against whatever monitors the current lists were built from. After a
        /// ConnectionsChanged, these are the new monitors, not the ones first subscribed.
        /// </summary>
        private void UnSubscribeConnectionEvents()
        {
            foreach (var unsubscribeAction in _connectionUnsubscribeActions)
                unsubscribeAction();
        }

        private void SubscribeConnectionEvents()
        {
            foreach (var subscribeAction in _connectionSubscribeActions)
                subscribeAction();
        }

        /// <summary>
        /// Attaches the general handlers and then the connection handlers. Events allow the same
        /// delegate to be added more than once, so each Subscribe should be matched by one
        /// UnSubscribe to avoid handlers running repeatedly.
        /// </summary>
        public void Subscribe()
        {
            foreach (var subscribeAction in _subscribeActions)
                subscribeAction();

            SubscribeConnectionEvents();
        }

        /// <summary>
        /// With standard event accessors, removing a delegate that is not attached does nothing, so
        /// calling this before Subscribe leaves every event unchanged. The ConnectionsChanged
        /// handler remains attached afterwards.
        /// </summary>
        public void UnSubscribe()
        {
            foreach (var unsubscribeAction in _unsubscribeActions)
                unsubscribeAction();

            UnSubscribeConnectionEvents();
        }
    }
}
