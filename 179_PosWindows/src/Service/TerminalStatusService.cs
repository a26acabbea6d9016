/*
 * Tracks the local terminal's client status and publishes it as events; on the master register it
 * also builds a status list for all active terminals and feeds terminal entries into the in-store
 * topology. Connectivity and synchronization outcomes arrive through the Handle* and SetConnected*
 * methods, which mostly funnel into the private UpdateTerminalInformation(ClientStatus); that
 * method stores CurrentStatus, writes the status to the service host repository through the
 * connection manager, and on the master also reports information for its own terminal. Login and
 * logout events maintain the employee id used in those reports. The server connection monitor is
 * re-read whenever the connection manager's connections change, and a 15-second timer, started
 * only by SetConnectedToVirtual, periodically refreshes the topology entry of each terminal
 * session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Extensions;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.Settings;
using Pos.State;
using Pos.State.Terminal;
using Pos.Windows.Connectivity;
using Pos.Windows.EventArguments;
using Pos.Windows.Interfaces;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Net;
using Microsoft.Extensions.Logging;
using Timer = System.Timers.Timer;

// ReSharper disable once CheckNamespace
namespace Pos.Windows.Service
{
    /// <remarks>
    /// Handler for updating the <see cref="IServiceHostRepository.Status"/>.
    /// </remarks>
    public class TerminalStatusService : ITerminalInformationService, ITerminalStatusService, IDisposable
    {
        /// <summary>
        /// Default simulated interval in milliseconds
        /// </summary>
        private const int DefaultSimulatedIntervalInMs = 15000;

        private readonly IPosWindowsClient _client;
        private readonly IConnectionManager _connectionManager;
        /// <summary>
        /// Backing field for CurrentStatus; the setter raises TerminalStatusChanged only on
        /// non-master registers and only when the value actually changes.
        /// </summary>
        private ClientStatus _currentStatus;
        /// <summary>
        /// Employee logged in on a local terminal (current or backup primary), reset to 0 on
        /// logout; the master sends it when reporting its own terminal after a status change.
        /// </summary>
        private int _employeeId;
        private readonly IFeatureFlagValueService _featureFlagService;
        private readonly IInStoreTopologyService _inStoreTopologyService;
        private readonly ILocationSettings _locationSettings;
        private bool _isDisposed;
        private readonly ILogger<TerminalStatusService> _logger;
        /// <summary>
        /// Replaced on every ConnectionsChanged, so status checks always read the monitor of the
        /// current server connection rather than one captured at construction.
        /// </summary>
        private IConnectionMonitor _serverConnectionMonitor;
        private readonly IServiceHostRepository _serviceHostRepository;
        private readonly ISessionManager _sessionManager;
        /// <summary>
        /// Created stopped in the constructor; only SetConnectedToVirtual starts it, and Dispose
        /// stops and unhooks it.
        /// </summary>
        private readonly Timer _simulatedHeartbeatTimer;

        /// <summary>
        /// Current status of the client.
        /// </summary>
        public ClientStatus CurrentStatus
        {
            get { return _currentStatus; }
            private set
            {
                // Assigning the same status is a no-op, so repeated reports of one status raise no
                // duplicate events from here.
                if (_currentStatus != value)
                {
                    _currentStatus = value;
                    // The master raises TerminalStatusChanged itself in
                    // UpdateTerminalInformation(ClientStatus), so raising it here as well would
                    // produce two events for one change.
                    if (!IsMasterRegister)
                    {
                        RaiseTerminalStatusChanged(_currentStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Read from the client on every access, so a role change on the client takes effect
        /// without rebuilding this service.
        /// </summary>
        private bool IsMasterRegister => _client.IsMaster;

        /// <summary>
        /// Fires when the current terminal's information changes.
        /// </summary>
        public event EventHandler<TerminalInformationEventArgs> TerminalInformationChanged;

        /// <summary>
        /// Fires when the current terminal's status changes.
        /// </summary>
        public event EventHandler<TerminalStatusEventArgs> TerminalStatusChanged;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public TerminalStatusService(IConnectionManager connectionManager, IFeatureFlagValueService featureFlagService,
            ILocationSettings locationSettings, IServiceHostRepository serviceHostRepository,
            IInStoreTopologyService inStoreTopologyService, ISessionManager sessionManager,
            IPosWindowsClient client, ILogger<TerminalStatusService> logger)
        {
            _featureFlagService = featureFlagService;
            _connectionManager = connectionManager;
            _locationSettings = locationSettings;
            _inStoreTopologyService = inStoreTopologyService;
            _sessionManager = sessionManager;
            _serviceHostRepository = serviceHostRepository;
            // Needs only _connectionManager, which is assigned above; the monitor must exist
            // before any status update reads IsConnected.
            SetServerConnectionMonitor();

            _simulatedHeartbeatTimer = new Timer(DefaultSimulatedIntervalInMs);
            _simulatedHeartbeatTimer.Elapsed += SimulatedHeartbeatTimer_OnElapsed;

            _client = client;
            _logger = logger;
            // Paired with the unsubscription in Dispose(bool).
            _connectionManager.ConnectionsChanged += ConnectionManager_OnConnectionsChanged;
        }

        private void ConnectionManager_OnConnectionsChanged(object sender, EventArgs eventArgs)
        {
            SetServerConnectionMonitor();
        }

        /// <summary>
        /// Stops and unhooks the timer before disposing it so no further heartbeat touches the
        /// topology, then drops the ConnectionsChanged subscription.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_simulatedHeartbeatTimer != null)
                {
                    _simulatedHeartbeatTimer.Stop();
                    _simulatedHeartbeatTimer.Elapsed -= SimulatedHeartbeatTimer_OnElapsed;
                    _simulatedHeartbeatTimer.Dispose();
                }
                if (_connectionManager != null)
                {
                    _connectionManager.ConnectionsChanged -= ConnectionManager_OnConnectionsChanged;
                }
            }
        }

        public void Dispose()
        {
            // The flag also makes SetConnectedToVirtual refuse to start the disposed timer.
            if (_isDisposed)
                return;

            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        /// <summary>
        /// Non-masters get an empty list. The master starts from the active, non-deleted terminal
        /// ids, adds one entry per terminal session and crosses that id off, then adds the
        /// leftovers as Disconnected with employee 0. Example: active terminals 1, 2, 3 with
        /// sessions for 1 (current) and 3 give 1 with CurrentStatus, 3 with its stored state, then
        /// 2 as Disconnected.
        /// </summary>
        public TerminalStatusInfos GetStatusDetails()
        {
            if (!IsMasterRegister)
                return new TerminalStatusInfos();

            var terminalIds = _locationSettings.Terminals.Values.Where(i => i.Active && !i.IsDeleted).Select(i => i.Id).ToList();
            var statusInfos = new TerminalStatusInfos();

            foreach (var session in SessionManager.Instance.GetSessionsForLocation(_serviceHostRepository.LocationId).OfType<TerminalSession>())
            {
                var status = new TerminalStatus { ClientStatus = CurrentStatus, Id = session.TerminalId };

                // Only the master's own terminal uses the live CurrentStatus; other terminals use
                // the repository's stored state, or Disconnected when none is stored.
                if (session.TerminalId != _serviceHostRepository.CurrentTerminalId)
                {
                    status = _serviceHostRepository.GetTerminalState(session.TerminalId)?.Status
                        ?? new TerminalStatus { ClientStatus = ClientStatus.Disconnected, Id = session.TerminalId };
                    // A stored status whose Id is unset (0) takes the session's terminal id so the
                    // entry stays identifiable.
                    if (status.Id == 0)
                    {
                        status.Id = session.TerminalId;
                    }
                }

                var statusInfo = new TerminalStatusInfo(session.TerminalId, status, session.EmployeeId, session.Token);

                // Removing an id that is not in the list, such as a session for an inactive
                // terminal, does nothing, so that session still gets its entry.
                terminalIds.Remove(session.TerminalId);
                statusInfos.Add(statusInfo);
            }

            foreach (var terminalId in terminalIds)
            {
                var status = new TerminalStatus { ClientStatus = ClientStatus.Disconnected, Id = terminalId };
                var statusInfo = new TerminalStatusInfo(terminalId, status, 0);
                statusInfos.Add(statusInfo);
            }

            return statusInfos;
        }

        /// <summary>
        /// A non-master only sets CurrentStatus, which raises TerminalStatusChanged, and writes
        /// nothing to the repository; the master takes the full update path.
        /// </summary>
        public void HandleDisconnect()
        {
            if (!IsMasterRegister)
            {
                CurrentStatus = ClientStatus.Disconnected;
                return;
            }

            UpdateTerminalInformation(ClientStatus.Disconnected);
        }

        /// <summary>
        /// Only LoggedIn and LoggedOut change anything; the employee is recorded or cleared for
        /// local terminals, and every terminal's information is re-reported with the new employee
        /// (0 after logout).
        /// </summary>
        public void HandleEventProcessed(Pos.State.Events.EventBase newEvent)
        {
            var isLocalTerminal = IsLocalTerminal(newEvent.TerminalId);
            switch (newEvent.Type)
            {
                case Pos.State.Events.Event.LoggedIn:
                    if (isLocalTerminal)
                    {
                        _employeeId = newEvent.EmployeeId;
                    }
                    UpdateTerminalInformation(newEvent.TerminalId, newEvent.EmployeeId);
                    return;
                case Pos.State.Events.Event.LoggedOut:
                    if (isLocalTerminal)
                    {
                        _employeeId = 0;
                    }
                    UpdateTerminalInformation(newEvent.TerminalId, 0);
                    return;
            }
        }

        public bool HandleSynchronizationFailure()
        {
            // The local terminal should always be offline when synchronization fails.
            return UpdateTerminalInformation(ClientStatus.Offline);
        }

        /// <summary>
        /// On a non-master, a failed reload of terminal statuses returns false with the status
        /// untouched, and a server connection not linked to the data center yields Disconnected
        /// instead of Online; the master always reports Online.
        /// </summary>
        public bool HandleSynchronizationSuccess()
        {
            if (!IsMasterRegister)
            {
                if (!_serviceHostRepository.LoadTerminalStatuses())
                    return false;

                if (!_serverConnectionMonitor.IsConnectedToDataCenter)
                {
                    return UpdateTerminalInformation(ClientStatus.Disconnected);
                }
            }

            return UpdateTerminalInformation(ClientStatus.Online);
        }
        /// <summary>
        /// The backup primary terminal counts as local as well, so its login state and topology
        /// naming follow the local rules.
        /// </summary>
        private bool IsLocalTerminal(int terminalId)
        {
            return terminalId == _serviceHostRepository.CurrentTerminalId || terminalId == _inStoreTopologyService.GetBackupPrimaryTerminalId();
        }

        private void RaiseTerminalInformationChanged(int employeeId, ClientStatus status, int terminalId, byte[] token)
        {
            TerminalInformationChanged?.Invoke(this, new TerminalInformationEventArgs(employeeId, status, terminalId, token));
        }

        private void RaiseTerminalStatusChanged(ClientStatus newStatus)
        {
            TerminalStatusChanged?.Invoke(this, new TerminalStatusEventArgs(newStatus));
        }

        public bool SetConnectedToServer()
        {
            // With this flag set, a server connection counts as fully Online instead of the
            // intermediate ConnectedToServer status.
            if (_featureFlagService.GetValue("Register.EnableStateSynchronizationWithoutServiceHost"))
                return UpdateTerminalInformation(ClientStatus.Online);
            else
                return UpdateTerminalInformation(ClientStatus.ConnectedToServer);
        }

        public bool SetConnectedToVirtual(bool isSelfSufficient = false)
        {
            if (_isDisposed)
                return false;

            // The master and self-sufficient terminals start the heartbeat and write Online over
            // the register connection without changing CurrentStatus or raising events; other
            // terminals go through the normal update path.
            if (IsMasterRegister || isSelfSufficient)
            {
                _simulatedHeartbeatTimer.Start();

                return _connectionManager.SafeExecute(ConnectionPreference.RegisterConnection, () =>
                {
                    _serviceHostRepository.UpdateTerminalStatus(ClientStatus.Online);
                });
            }
            return UpdateTerminalInformation(ClientStatus.Online);
        }

        private void SetServerConnectionMonitor()
        {
            _serverConnectionMonitor = _connectionManager.GetConnection(ConnectionPreference.ServerConnection).ConnectionMonitor;
        }

        /// <summary>
        /// Skips terminal id 0 and terminals excluded from the topology, and notifies the topology
        /// service only when the built entry differs from the existing one, so the 15-second
        /// heartbeat does not re-announce unchanged terminals.
        /// </summary>
        private void SetTopologyTerminal(int terminalId, TerminalSession session, bool isCurrentTerminal)
        {
            if (terminalId == 0)
                return;
            // Terminals that went OOS should not get added to the topology.
            if (_inStoreTopologyService.IsTerminalExcludedFromTopology(terminalId))
                return;

            NetworkHelper.ParseAddress(session.Name, out _, out var remotePort);

            // Used when the client settings contain no host IP endpoint; otherwise the first such
            // endpoint's port replaces it.
            var port = 10051;
            var hostEndpoint = (_client.Settings as Pos.Register.RegisterClientSettings)?.Hosting?.EndPoints
                ?.OfType<Syrator.Foundation.Hosting.HostIPEndPointSettings>().FirstOrDefault();
            if (hostEndpoint is not null)
                port = hostEndpoint.Port;

            var newTerminal = new Pos.InStoreTopology.Terminal
            {
                Id = terminalId,
                HasConnected = true,
                TerminalType = session.TerminalType,
                MachineId = session.MachineId,
                IsMaster = isCurrentTerminal,
                Name = isCurrentTerminal && terminalId != _inStoreTopologyService.GetBackupPrimaryTerminalId()
                    ? $"{NetworkHelper.GetCurrentTerminalIPAddress()}:{port}" 
                    : session.Name
            };

            var existingTerminal =
                _inStoreTopologyService.CurrentInStoreTopology.GetTerminals()
                .Find(i => i.Id == terminalId);

            if (existingTerminal != null &&
                existingTerminal.AreEqual(newTerminal))
                return;

            _inStoreTopologyService.OnInStoreTopologyChanged(newTerminal);
            
        }

        private void SimulatedHeartbeatTimer_OnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // Only the terminal sessions for the location are refreshed; sessions of another type
            // are skipped.
            foreach (var session in SessionManager.Instance.GetSessionsForLocation(_serviceHostRepository.LocationId).OfType<TerminalSession>())
            {
                var id = session.TerminalId;
                var isLocalTerminal = IsLocalTerminal(session.TerminalId);
                SetTopologyTerminal(id, session, isLocalTerminal);
            }
        }

        /// <summary>
        /// Reports the terminal with no employee (0).
        /// </summary>
        public void UpdateTerminalInformation(int terminalId)
        {
            UpdateTerminalInformation(terminalId, 0);
        }

        /// <summary>
        /// Proceeds when the server connection is down or the status differs; with the connection
        /// up and the status unchanged it does nothing and returns true. Example: connected, Online
        /// to Online is skipped, while disconnected, Offline to Offline is written again. The
        /// master always returns true; a non-master returns the repository write's result.
        /// </summary>
        private bool UpdateTerminalInformation(ClientStatus newStatus)
        {
            _logger.LogTrace($"Updating local terminal status. Current: {CurrentStatus} New: {newStatus}");

            if (!_serverConnectionMonitor.IsConnected || CurrentStatus != newStatus)
            {
                // Set first so the information event raised below carries the new status.
                CurrentStatus = newStatus;

                if (IsMasterRegister)
                {
                    RaiseTerminalStatusChanged(newStatus);
                    UpdateTerminalInformation(_serviceHostRepository.CurrentTerminalId, _employeeId);
                    // Its host keeps the master's status as every terminal's (the store's record of it).
                    _connectionManager.SafeExecute(() => _serviceHostRepository.UpdateTerminalStatus(newStatus));

                    return true;
                }
                else
                {
                    return _connectionManager.SafeExecute(() =>
                    {
                        _serviceHostRepository.UpdateTerminalStatus(newStatus);
                    });
                }
            }
            else
            {
                if (CurrentStatus != newStatus)
                {
                    _logger.LogTrace("Local terminal status not updated due to server connectivity.");
                }
            }

            return true;
        }
        /// <summary>
        /// Local terminals use CurrentStatus; a remote terminal with no stored state is ignored. A
        /// Disconnected status, or no session for this employee, raises the information event with
        /// a null token; otherwise the session's token is sent and Online terminals are added to
        /// the topology. The register mode is refreshed in both cases.
        /// </summary>
        public void UpdateTerminalInformation(int terminalId, int employeeId)
        {
            _logger.LogTrace($"Updating status for terminal {terminalId}");

            var isLocalTerminal = IsLocalTerminal(terminalId);
            var status = CurrentStatus;

            if (!isLocalTerminal)
            {
                var state = _serviceHostRepository.GetTerminalState(terminalId);
                if (state == null) return;
                status = state.Status.ClientStatus;
            }

            // get the terminal session if available, if not, return.
            TerminalSession session;
            // Short-circuiting means the session is looked up only for terminals that are not
            // Disconnected.
            if (status == ClientStatus.Disconnected ||
                (session = _sessionManager.GetTerminalSession(_serviceHostRepository.LocationId, terminalId, employeeId)) == null)
            {
                RaiseTerminalInformationChanged(employeeId, status, terminalId, null);
                _inStoreTopologyService.UpdateRegisterMode();
                return;
            }
            RaiseTerminalInformationChanged(employeeId, status, terminalId, session.Token);
            _logger.LogTrace($"Updating topology for terminal {terminalId}");
            if (status == ClientStatus.Online)
            {
                SetTopologyTerminal(terminalId, session, isLocalTerminal);
            }
            _inStoreTopologyService.UpdateRegisterMode();
        }
    }
}
