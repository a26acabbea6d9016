using System;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the interface for sending the terminal connection status to the host
    /// </summary>
    public interface ITerminalStatusMonitor : IDisposable
    {
        /// <summary>
        /// Handles connected status.
        /// </summary>
        void HandleConnected();

        /// <summary>
        /// Handles the disconnect status.
        /// </summary>
        void HandleDisconnect();

        /// <summary>
        /// Handles the OnClosed event
        /// </summary>
        void MainView_OnClosed(object sender, EventArgs e);

        /// <summary>
        /// Sends this terminal's connection status (either Master, Direct, or Offline) to the persistence layer.
        /// </summary>
        void SendTerminalConnectionStatus(bool isMaster, string masterTerminalAddress);
    }
}
