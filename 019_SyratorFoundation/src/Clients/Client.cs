/*
 * Hosts a client component that owns a list of ClientConnection objects and tracks one of them as
 * the primary connection, forwarding that connection's Connected and Disconnected events to
 * overridable hooks. Initialize runs the base setup, applies debugger-only overrides, validates
 * settings, derives the reconnect flag and then creates and registers one connection from the
 * settings. Terminate marks the client as terminating, terminates every listed connection and
 * empties the list before the base teardown runs. One lock guards adding to the list and swapping
 * the primary, and each constructed client replaces the static instance.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syrator.Foundation.Clients
{
    public abstract class Client : Component
    {
        private readonly List<ClientConnection> _connections = new List<ClientConnection>();
        private readonly object _objectLock = new object();
        /// <summary>
        /// Holds the value last pushed to the connections through AllowReconnect; Initialize
        /// assigns only this field, so connections created there do not receive the flag from here.
        /// </summary>
        private bool _allowReconnect;
        /// <summary>
        /// Overwritten by each constructor call, so with several clients it refers to the last one
        /// created.
        /// </summary>
        private static Client _instance;
        private ClientConnection _primaryConnection;
        private bool _terminating;

        /// <remarks>used by services to validate event subscriptions</remarks>
        internal static Client Instance => _instance;

        /// <summary>
        /// Setting pushes the flag to each connection already in the list before storing it.
        /// </summary>
        public bool AllowReconnect { get => _allowReconnect; set { _connections.ForEach(i => i.AllowReconnect = value); _allowReconnect = value; } }
        public Guid ClientInstanceId { get; }
        public IEnumerable<ClientConnection> Connections => _connections;
        public Guid GroupId { get; set; }
        public EventHandler PrimaryConnectionChanged;
        public ClientConnection PrimaryConnection
        {
            get => _primaryConnection;
            // Subscriptions move from the old connection to the new one inside the lock, and
            // PrimaryConnectionChanged is raised after the lock is released, on every assignment
            // including one with the same reference.
            set
            {
                // AddConnection calls this setter while already holding the same lock; Monitor
                // locks are re-entrant, so that nested entry does not block.
                lock (_objectLock)
                {
                    if (!ReferenceEquals(_primaryConnection, value))
                    {
                        // remove the reference to the old primary connection
                        if (_primaryConnection != null)
                        {
                            _primaryConnection.Connected -= PrimaryConnection_Connected;
                            _primaryConnection.Disconnected -= PrimaryConnection_Disconnected;
                        }

                        _primaryConnection = value;

                        // subscribe to connection events
                        if (value != null)
                        {
                            _primaryConnection.Connected += PrimaryConnection_Connected;
                            _primaryConnection.Disconnected += PrimaryConnection_Disconnected;
                        }
                    }
                }

                // notify subscribers of the change
                RaisePrimaryConnectionChanged();
            }
        }
        public new ClientSettings Settings => (ClientSettings)base.Settings;
        public bool Terminating => _terminating;
        protected Client(Guid id, string name)
            : base(id, name)
        {
            // A fresh id per client object, handed to each connection CreateConnection builds and
            // used there as the client id when a session begins.
            ClientInstanceId = Guid.NewGuid();

            // used by services to validate event subscriptions
            _instance = this;
        }

        private void PrimaryConnection_Connected(object sender, EventArgs e)
        {
            OnPrimaryConnectionConnected();
        }

        private void PrimaryConnection_Disconnected(object sender, EventArgs e)
        {
            OnPrimaryConnectionDisconnected();
        }

        public void AddConnection(ClientConnection connection)
        {
            lock (_objectLock)
            {
                // The first connection added becomes primary; later ones are only listed.
                _connections.Add(connection);
                if (PrimaryConnection == null)
                {
                    PrimaryConnection = connection;
                }
            }
        }

        public void ClearConnections()
        {
            lock (_objectLock)
            {
                _connections?.Clear();
            }
        }

        /// <summary>
        /// Subclasses can override to supply a derived connection; the default is a non-virtual
        /// connection carrying this client's instance id and the given group id.
        /// </summary>
        protected virtual ClientConnection CreateConnection(ConnectionSettings settings, Guid groupId)
        {
            return new ClientConnection(GetLoggerFactory(), settings, false, groupId, ClientInstanceId);
        }

        public virtual bool Initialize()
        {
            base.Initialize();

            // Runs before ValidateSettings, so any debugger overrides are part of the settings
            // that get validated and used.
            LoadDebugSettings();

            var version = new AssemblyName(Assembly.GetCallingAssembly().FullName).Version;
            Logger.LogInformation($"{Name} v{version} starting");

            // On failure Initialize returns before any connection exists.
            if (!ValidateSettings())
            {
                return false;
            }

            // A positive ReconnectInterval enables reconnection; zero or a negative value disables
            // it.
            _allowReconnect = (Settings.Connection.ReconnectInterval > 0);

            // configure all message types used by this client
            Settings.Message.SetConfiguration();

            // initialize the connection
            InitializeConnection();

            return true;
        }

        protected virtual void InitializeConnection()
        {
            // AddConnection runs before connection.Initialize, so the first connection is already
            // primary, with its events hooked, when it initializes.
            var connection = CreateConnection(Settings.Connection, GroupId);
            AddConnection(connection);
            connection.Initialize(); 
        }

        private void LoadDebugSettings()
        {
            // Applies only with a debugger attached and a Debug section that is present and not
            // marked Ignore; each chosen option sets its interval to -1.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                var settings = Settings.Diagnostics.Debug;
                if (settings != null && settings.Ignore == false)
                {
                    var connectionSettings = settings.Connection;

                    if (connectionSettings.DisableHeartbeat)
                    {
                        Settings.Connection.HeartbeatInterval = -1;
                    }
                    if (connectionSettings.DisableRequestTimeout)
                    {
                        Settings.Connection.RequestTimeout = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Reached through the primary connection's Connected and Disconnected events; both hooks
        /// are empty by default.
        /// </summary>
        protected virtual void OnPrimaryConnectionConnected()
        {
        }

        protected virtual void OnPrimaryConnectionDisconnected()
        {
        }

        private void RaisePrimaryConnectionChanged()
        {
            PrimaryConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Terminate()
        {
            // Set first so Terminating already reads true while connections shut down.
            _terminating = true;

            var version = new AssemblyName(Assembly.GetCallingAssembly().FullName).Version;
            Logger.LogInformation($"{Name} v{version} terminating");
            TerminateCore();

            // Runs after TerminateCore, so the base teardown sees an empty connection list.
            base.Terminate();
        }

        protected virtual void TerminateCore()
        {
            // Each connection is terminated and then the list is emptied; PrimaryConnection keeps
            // its last value.
            foreach (var connection in _connections)
            {
                connection.Terminate();
            }
            _connections.Clear();
        }

        /// <summary>
        /// Returning false makes Initialize stop and return false; the default accepts any
        /// settings.
        /// </summary>
        protected virtual bool ValidateSettings()
        {
            return true;
        }
    }
}
