/*
 * Host management contract that adds to initialization: a flag for whether connections are
 * allowed, calls to toggle it, a call to disconnect every client, and Terminate.
 */
using Pos.Windows.Interfaces;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// Provides host management functionality.
    /// </summary>
    public interface IHostManager : INeedInitialization
    {
        bool IsAllowingConnections { get; }

        void AllowConnections();

        void DisallowConnections();

        void DisconnectAllClients();

        void Terminate();
    }
}
