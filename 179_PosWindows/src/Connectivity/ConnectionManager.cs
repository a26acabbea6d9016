/*
 * Routes request actions to either a register connection or a server connection and runs them
 * through that connection's runner. Each connection holds a list of the preferences it serves, and
 * SetConnectionPreferences rebuilds those lists. GetConnection then chooses a connection by
 * checking the register list first, then the server list. SafeExecute variants return the runner's
 * success flag. Execute variants call the runner's plain execute instead. ConnectionsChanged is
 * raised after every rebuild, including the one that runs from the constructor and from
 * SetConnections.
 */
using System;
using System.Collections.Generic;
using Pos.InStoreClientServiceProxy;

namespace Pos.Windows.Connectivity
{
    public class ConnectionManager : IConnectionManager, IDisposable
    {
        private readonly IPosWindowsClient _client;
        /// <summary>
        /// Set after the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _isDisposed;
        private IConnectionDetails _registerConnection;
        private IConnectionDetails _serverConnection;

        public event EventHandler ConnectionsChanged;

        public ConnectionManager(IConnectionDetails serverConnection,
                                 IConnectionDetails registerConnection,
                                 IPosWindowsClient client)
        {
            _serverConnection = serverConnection;
            _registerConnection = registerConnection;
            _client = client;

            // Called without an argument, so the hosting choice comes from the client's IsMaster
            // flag.
            SetConnectionPreferences();
        }

        private void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        public void Execute(Action requestAction)
        {
            GetConnection( ConnectionPreference.ServerConnection).ConnectionRunner.ExecuteOnThisConnection(requestAction);
        }

        public void Execute(ConnectionPreference connectionPreference, Action requestAction)
        {
            GetConnection(connectionPreference).ConnectionRunner.ExecuteOnThisConnection(requestAction);
        }

        public void Execute(Action<IPosService> posServiceRequest)
        {
            var connectionDetails = GetConnection(ConnectionPreference.ServerConnection);
            // The service passed to the request is the repository of the processor that belongs to
            // the server-preference connection.
            GetConnection(ConnectionPreference.ServerConnection).ConnectionRunner.ExecuteOnThisConnection(() => posServiceRequest(connectionDetails.EventProcessor.PosRepository));
        }

        /// <summary>
        /// Reference comparison: when both fields point to the same object, the result has one
        /// element rather than listing that connection twice.
        /// </summary>
        public IEnumerable<IConnectionDetails> GetAllConnections()
        {
            if (_registerConnection != _serverConnection)
            {
                return new[] { _serverConnection, _registerConnection };
            }

            return new[] { _registerConnection };
        }

        /// <summary>
        /// Example: with the non-hosting setup, ServerConnection is in the register list, so the
        /// register connection is returned. With the hosting setup the register list lacks it and
        /// the server connection is returned. A preference found in neither list falls back to the
        /// register connection.
        /// </summary>
        public IConnectionDetails GetConnection(ConnectionPreference connectionPreference)
        {
            if (connectionPreference.Preference == ConnectionPreferences.SpecificConnection)
            {
                // A specific connection gets a new wrapper around the override processor on every
                // call, and that wrapper's type list is empty.
                return new ConnectionDetails(connectionPreference.ConnectionOverride);
            }
            else if (_registerConnection.ConnectionTypes.Contains(connectionPreference.Preference))
            {
                return _registerConnection;
            }
            else if (_serverConnection.ConnectionTypes.Contains(connectionPreference.Preference))
            {
                return _serverConnection;
            }

            return _registerConnection;
        }

        private void RaiseConnectionsChanged()
        {
            ConnectionsChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool SafeExecute(Action requestAction)
        {
            return GetConnection(ConnectionPreference.ServerConnection).ConnectionRunner.ExecuteAndHandleConnectionErrors(requestAction);
        }

        public bool SafeExecute(ConnectionPreference connectionPreference, Action requestAction)
        {
            return GetConnection(connectionPreference).ConnectionRunner.ExecuteAndHandleConnectionErrors(requestAction);
        }

        public bool SafeExecute(Action<IPosService> posServiceRequest)
        {
            var connectionDetails = GetConnection(ConnectionPreference.ServerConnection);

            return connectionDetails.ConnectionRunner.ExecuteAndHandleConnectionErrors(() => { posServiceRequest(connectionDetails.EventProcessor.PosRepository); });
        }

        private void SetConnectionPreferences(bool? useHostingConfiguration = null)
        {
            // Null means "decide from the client", so only an explicit true or false from
            // SetConnections skips the IsMaster check.
            if (!useHostingConfiguration.HasValue)
            {
                useHostingConfiguration = _client.IsMaster;
            }

            if (useHostingConfiguration.Value)
            {
                _serverConnection.ConnectionTypes.Clear();
                _registerConnection.ConnectionTypes.Clear();

                _registerConnection.ConnectionTypes.Add(ConnectionPreferences.RegisterConnection);
                _serverConnection.ConnectionTypes.Add(ConnectionPreferences.ServerConnection);
            }
            else
            {
                // Only the register list is rebuilt here, so the server connection keeps whatever
                // types it already held while every known preference resolves to the register
                // connection first.
                _registerConnection.ConnectionTypes.Clear();

                _registerConnection.ConnectionTypes.Add(ConnectionPreferences.RegisterConnection);
                _registerConnection.ConnectionTypes.Add(ConnectionPreferences.ServerConnection);
            }

            RaiseConnectionsChanged();
        }

        /// <summary>
        /// Replaces both connections and reapplies preferences. The default false selects the
        /// non-hosting setup rather than reading IsMaster.
        /// </summary>
        public void SetConnections(IConnectionDetails serverConnection, IConnectionDetails registerConnection, bool useHostingConfiguration = false)
        {
            _serverConnection = serverConnection;
            _registerConnection = registerConnection;

            SetConnectionPreferences(useHostingConfiguration);
        }
    }
}
