using System;
using Pos.Windows.Interfaces;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Windows.Service;
using Syrator.Services;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Interface for the connectivity status controller for the terminal
    /// </summary>
    public interface IConnectivityStatusController
    {
        /// <summary>
        /// Gets the connectivity status message
        /// </summary>
        string ConnectivityStatus
        {
            // Can change from a background thread, but ConnectivityStatusChanged fires on the
            // dispatcher.
            get;
        }

        /// <summary>
        /// Gets whether we have a connectivity status issue for the terminal
        /// </summary>
        bool HasIssue
        {
            // True when the client is not connected to the server.
            get;
        }

        /// <summary>
        /// Fires when the connectivity status changes for the terminal
        /// </summary>
        event EventHandler ConnectivityStatusChanged;
    }
}
