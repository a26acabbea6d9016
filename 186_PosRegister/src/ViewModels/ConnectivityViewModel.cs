/*
 * Turns client connection events into one status text and a ConnectionChanged event. The connect,
 * connection-failed, disconnect and service-host handlers go through SetConnection, which sets the
 * text and then raises the event. State and synchronization handlers change only the text.
 * Whichever handler runs last decides the text shown.
 */
using System;
using Pos.Common.Mvvm.Base;
using Pos.Register.Interfaces.ViewModels;
using Pos.Register.Resources;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces.Models;

namespace Pos.Register.ViewModels
{
    /// <summary>
    /// The register's connection as its client and subscriptions report it: the status text shown
    /// to the user (empty while connected with the state loaded), and ConnectionChanged whenever the
    /// connection to the service host comes or goes.
    /// </summary>
    public class ConnectivityViewModel : BindableBase, IConnectivityViewModel, IBaseConnectivityModel
    {
        private string _connectionStatusText;

        public event EventHandler<EventArgs> ConnectionChanged;

        public string ConnectionStatusText { get => _connectionStatusText; set => SetProperty(ref _connectionStatusText, value); }

        public void Connect() => ConnectionStatusText = UserMessages.WaitingForConnection;

        /// <summary>
        /// An empty text means nothing is shown, which is the connected state.
        /// </summary>
        public void Connection_Connected(object sender, EventArgs e) => SetConnection(string.Empty);

        public void Connection_ConnectionFailed(object sender, ConnectionFailedEventArgs e) => SetConnection(UserMessages.NotConnected);

        public void Connection_Disconnected(object sender, EventArgs e) => SetConnection(UserMessages.NotConnected);

        public void ServerConnection_ConnectionFailed(object sender, ConnectionFailedEventArgs e) => SetConnection(UserMessages.NotConnected);

        /// <summary>
        /// Losing the service host shows its own message, separate from the plain not-connected
        /// one, and also raises ConnectionChanged.
        /// </summary>
        public void HandleServicesDisconnected() => SetConnection(UserMessages.NotConnectedToServiceHost);

        /// <summary>
        /// State initialization and loading change only the text and never raise ConnectionChanged.
        /// </summary>
        public void HandleStateInitialized() => ConnectionStatusText = UserMessages.WaitingForConnection;

        public void HandleStateLoaded() => ConnectionStatusText = string.Empty;

        public void HandleClientSynchronizationTaskFailed(string taskName, ClientSynchronizationTaskFailureReasons failureReason, string details)
            => ConnectionStatusText = $"{taskName}: {failureReason}";

        /// <summary>
        /// The text is set before the event is raised, so handlers of ConnectionChanged already see
        /// the new status.
        /// </summary>
        private void SetConnection(string statusText)
        {
            ConnectionStatusText = statusText;
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
