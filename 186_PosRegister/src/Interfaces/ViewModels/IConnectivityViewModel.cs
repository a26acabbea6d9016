/*
 * View model contract for connection status. It holds settable status text, raises
 * PropertyChanged, and exposes Connect along with handlers for disconnects, connection failures
 * and state lifecycle steps.
 */
using System.ComponentModel;
using Pos.Windows.Connectivity;

namespace Pos.Register.Interfaces.ViewModels
{
    public interface IConnectivityViewModel
    {
        string ConnectionStatusText { get; set; }
        event PropertyChangedEventHandler PropertyChanged;

        void Connect();

        /// <summary>
        /// Matches the EventHandler signature, so it can be attached directly to a connection's
        /// Disconnected event.
        /// </summary>
        void Connection_Disconnected(object sender, System.EventArgs e);

        void HandleServicesDisconnected();

        void HandleStateInitialized();

        void HandleStateLoaded();

        void ServerConnection_ConnectionFailed(object sender, ConnectionFailedEventArgs e);
    }
}
