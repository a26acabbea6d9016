/*
 * Declares the events and flags through which callers follow one service-host connection;
 * IExecuteConnectionRequests extends it to also run requests on that connection.
 */
using System;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// The state of one connection to a service host.
    /// </summary>
    public interface IConnectionMonitor
    {
        event EventHandler Connected;

        event EventHandler Disconnected;

        event EventHandler ReconnectFailed;

        /// <summary>
        /// The args' Reason holds a ConnectionFailureReason saying why the host refused the
        /// session.
        /// </summary>
        event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;

        event EventHandler ServerStatusChanged;

        bool IsConnected { get; }

        bool IsConnectedToDataCenter { get; }

        bool IsConnectedToMaster { get; }

        bool IsConnectedToServiceHost { get; }
    }
}
