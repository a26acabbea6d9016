/*
 * Declares how client code runs requests over either the server connection or the register
 * connection. These connections are set through SetConnections and announced through
 * ConnectionsChanged.
 */
using System;
using System.Collections.Generic;
using Pos.InStoreClientServiceProxy;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Picks the connection (this register's or the server's) a request runs on.
    /// </summary>
    public interface IConnectionManager
    {
        event EventHandler ConnectionsChanged;

        /// <summary>
        /// Each of the Execute and SafeExecute forms takes a plain action, an action with a
        /// ConnectionPreference, or an action that receives an IPosService.
        /// </summary>
        void Execute(Action requestAction);

        void Execute(ConnectionPreference connectionPreference, Action requestAction);

        void Execute(Action<IPosService> posServiceRequest);

        IEnumerable<IConnectionDetails> GetAllConnections();

        IConnectionDetails GetConnection(ConnectionPreference connectionPreference);

        bool SafeExecute(Action requestAction);

        bool SafeExecute(ConnectionPreference connectionPreference, Action requestAction);

        bool SafeExecute(Action<IPosService> posServiceRequest);

        void SetConnections(IConnectionDetails serverConnection, IConnectionDetails registerConnection, bool useHostingConfiguration = false);
    }
}
