/*
 * Manages the connection of a register's two connection runners, one for the server connection and
 * one for the register connection. It fetches both from the connection manager and fetches them
 * again whenever the manager reports that its connections changed. Connect picks the server runner
 * when this client is the master or a hosting RegisterClient, and the register runner otherwise.
 * StateInitializedSuccessfully later starts the register runner on such hosts, unless
 * ServerConnectionFailed was called or an upgrade is under way. Before each connect, one-shot
 * handlers on the runner's Connected and ReconnectFailed events raise ServerConnectionInitialized
 * and/or set the completion flag and queue RegisterConnectionsInitializationCompleted on the
 * thread pool.
 */
using System;
using System.Threading;
using Syrator.Foundation;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Exceptions;
using Pos.Windows.Service;
using Pos.State.Data;

namespace Pos.Register.Connectivity
{
    public class RegisterConnectionsInitializationManager : IRegisterConnectionsInitializationManager, IDisposable
    {
        private readonly IPosWindowsClient _client;
        private readonly IConnectionManager _connectionManager;
        private bool _isDisposed;
        private readonly ILogger<RegisterConnectionsInitializationManager> _logger;
        private IExecuteConnectionRequests _registerConnection;
        private IExecuteConnectionRequests _serverConnection;
        private bool _serverConnectionFailed;
        private readonly IUpgradeService _upgradeService;
        private RegisterClient _registerClient;

        /// <summary>
        /// True when the client is the master, or when it is a RegisterClient that is hosting; a
        /// non-master client of any other type gives false.
        /// </summary>
        private bool HasServerConnection => _client.IsMaster || (_registerClient != null && _registerClient.IsHosting);

        /// <summary>
        /// Set to true whenever register completion is signalled, including when the status is
        /// "failed", and never reset.
        /// </summary>
        public bool RegisterConnectionsInitializationComplete { get; private set; }

        /// <summary>
        /// Raised with a null sender, while the other two events pass this manager as sender.
        /// </summary>
        public event EventHandler ConnectionAttemptToPrimaryFailed;
        public event EventHandler RegisterConnectionsInitializationCompleted;
        public event EventHandler ServerConnectionInitialized;

        public RegisterConnectionsInitializationManager(IConnectionManager connectionManager,
            IPosWindowsClient client, IUpgradeService upgradeService, ILogger<RegisterConnectionsInitializationManager> logger)
        {
            _connectionManager = connectionManager;
            _upgradeService = upgradeService;
            _logger = logger;
            _client = client;
            // _registerClient stays null for any other client type, so HasServerConnection then
            // rests on IsMaster alone.
            if (_client is RegisterClient)
            {
                _registerClient = (RegisterClient) _client;
            }

            // Dispose removes this subscription; until then each ConnectionsChanged replaces both
            // runner fields.
            _connectionManager.ConnectionsChanged += ConnectionManager_OnConnectionsChanged;
            SetConnections();
        }

        public void Connect()
        {
            if (HasServerConnection)
            {
                // Server-only flags: completion of this runner raises ServerConnectionInitialized
                // but not the register completion. The log below runs as soon as the attempt
                // returns, success or not, because communication failures are caught.
                ConnectToConnection(_serverConnection, false, true);
                _logger.LogInformation("Server connection initialized");
            }
            else
            {
                // Both flags are true here, so one Connected or ReconnectFailed on the register
                // runner raises ServerConnectionInitialized and also signals register completion.
                ConnectToConnection(_registerConnection, true, true);
            }
        }

        public void ConnectToPrimaryConnection()
        {
            // Primary only, so completion of this runner signals register completion without
            // raising ServerConnectionInitialized.
            ConnectToConnection(_registerConnection, true, false);
        }

        private void ConnectIgnoringCommunicationExceptions(
            IExecuteConnectionRequests connection,
            bool isConnectionToPrimary,
            bool isConnectionToServer)
        {
            // Communication and other failures are logged and swallowed, so the caller goes on as
            // if the attempt returned.
            try
            {
                connection.Connect();
            }
            catch (CommunicationException ex)
            {
                _logger.LogWarning(ex, $"Failed connecting to server {ex.Address}");

                if (isConnectionToPrimary)
                {
                    ConnectionAttemptToPrimaryFailed?.Invoke(null, EventArgs.Empty);
                }
            }
            catch (SettingsLocationMismatchException ex)
            {
                _logger.LogError(ex, "Register Connections Initialization failed");
                // A settings location mismatch is the one failure that propagates out of the
                // connect call.
                throw;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed connecting to server due to unknown error");
                
                if (isConnectionToPrimary)
                {
                    ConnectionAttemptToPrimaryFailed?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        private void ConnectionManager_OnConnectionsChanged(object sender, EventArgs e)
        {
            // Later connects use the new runners; handlers already subscribed stay attached to the
            // old ones.
            SetConnections();
        }

        private void ConnectToConnection(
            IExecuteConnectionRequests connection,
            bool isConnectionToPrimary,
            bool isConnectionToServer)
        {
            // A connection already connected (the master's register connection is its server
            // connection) is not connected again: 019's Connect would tear its session down.
            if (connection.IsConnected)
            {
                // Raising the events at once with "completed" means callers still get their
                // completion signal without waiting for a Connected event.
                InvokeConnectionStatusEvents(isConnectionToServer, isConnectionToPrimary, "completed");
                return;
            }

            // Subscribing before Connect means a Connected raised during Connect itself is not
            // missed.
            SubscribeToConnectionStatus(connection, isConnectionToPrimary, isConnectionToServer);
            ConnectIgnoringCommunicationExceptions(connection, isConnectionToPrimary, isConnectionToServer);
        }

        private void SubscribeToConnectionStatus(
            IExecuteConnectionRequests connection,
            bool isConnectionToPrimary,
            bool isConnectionToServer)
        {
            // Local copies of the flags are captured by the lambdas below for use when the event
            // fires.
            var invokeServerConnectionCompleted = isConnectionToServer;
            var invokeRegisterConnectionCompleted = isConnectionToPrimary;

            // The handler variables are declared first, so that each lambda can refer to both and
            // unsubscribe them.
            EventHandler connectedHandler = null, reconnectFailedHandler = null;
            connectedHandler = (sender, eventArgs) =>
            {
                // Whichever handler runs first removes both, so a later Connected or
                // ReconnectFailed of the runner does not raise the events again.
                connection.Connected -= connectedHandler;
                connection.ReconnectFailed -= reconnectFailedHandler;
                InvokeConnectionStatusEvents(
                    invokeServerConnectionCompleted,
                    invokeRegisterConnectionCompleted,
                    "completed");
            };

            reconnectFailedHandler = (sender, eventArgs) =>
            {
                connection.Connected -= connectedHandler;
                connection.ReconnectFailed -= reconnectFailedHandler;
                InvokeConnectionStatusEvents(
                    invokeServerConnectionCompleted,
                    invokeRegisterConnectionCompleted,
                    "failed");
            };

            // Each call adds a fresh pair; two calls before either fires leave two pairs, each
            // raising the events once.
            connection.Connected += connectedHandler;
            connection.ReconnectFailed += reconnectFailedHandler;
        }

        private void InvokeConnectionStatusEvents(
            bool invokeServerConnectionCompleted,
            bool invokeRegisterConnectionCompleted,
            string status)
        {
            // The server event is raised synchronously on the thread that reported the status,
            // while the register event below goes to the thread pool.
            if (invokeServerConnectionCompleted)
            {
                ServerConnectionInitialized?.Invoke(this, EventArgs.Empty);
            }

            if (invokeRegisterConnectionCompleted)
            {
                // Set before queuing, so a completion handler reading the property sees true.
                // Example: on a non-host, Connect, then Connected raises
                // ServerConnectionInitialized, sets this, then queues the event and the "Register
                // connection completed" log.
                RegisterConnectionsInitializationComplete = true;
                ThreadPool.QueueUserWorkItem(i =>
                {
                    RegisterConnectionsInitializationCompleted?.Invoke(this, EventArgs.Empty);
                    _logger.LogInformation($"Register connection {status}");
                });
            }
        }

        private void Dispose(bool disposing)
        {
            // From the finalizer (disposing false) nothing is done.
            if (disposing)
            {
                if (_connectionManager != null)
                {
                    _connectionManager.ConnectionsChanged -= ConnectionManager_OnConnectionsChanged;
                }
            }
        }

        public void Dispose()
        {
            // A second Dispose is skipped; SuppressFinalize keeps the finalizer from running after
            // an explicit dispose.
            if (!_isDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                _isDisposed = true;
            }
        }

        ~RegisterConnectionsInitializationManager()
        {
            Dispose(false);
        }

        public void ServerConnectionFailed()
        {
            // Never cleared, so once called, StateInitializedSuccessfully no longer starts the
            // register runner.
            _serverConnectionFailed = true;
        }

        private void SetConnections()
        {
            // Each runner is taken from the manager's connection for its preference.
            _serverConnection = _connectionManager.GetConnection(ConnectionPreference.ServerConnection).ConnectionRunner;
            _registerConnection = _connectionManager.GetConnection(ConnectionPreference.RegisterConnection).ConnectionRunner;
        }

        public void StateInitializedSuccessfully()
        {
            // The register runner is started only on a server host whose server link has not
            // failed and whose upgrade status is Inactive (no upgrade under way).
            if (HasServerConnection && !_serverConnectionFailed)
            {
                if (_upgradeService.Status == UpgradeStatus.Inactive)
                {
                    // Queued so the caller returns at once; the register runner connects as
                    // primary only.
                    ThreadPool.QueueUserWorkItem(i => { ConnectToConnection(_registerConnection, true, false); });
                }

            }
        }
    }
}
