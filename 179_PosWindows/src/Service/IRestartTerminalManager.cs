using Syrator.Foundation.Connections;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines an interface for restarting a terminal
    /// </summary>
    public interface IRestartTerminalManager
    {
        /// <summary>
        /// Clears the in store topology and restarts the terminal in degraded state to obtain a new topology
        /// </summary>
        /// <param name="reason">The reason in which to pass to POS Application</param>
        /// <param name="message">Message for POS Application to display when the terminal restarts</param>
        void RestartTerminalWithoutTopology(DisconnectReason reason, string message);
    }
}
