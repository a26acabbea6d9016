using System;
using Pos.Windows.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for the PosClientHost synchronization manager.
    /// </summary>
    
    public interface IClientSynchronizationManager : IDisposable,
        IHostClientSynchronizationManager, IServerClientSynchronizationManager
    {
        /// <summary>
        /// Gets a value indicating whether the client is currently synchronized.
        /// </summary>

        bool IsSynchronized { get; }

        /// <summary>
        /// Event that is raised when the client has been successfully synchronized.
        /// </summary>

        event EventHandler ClientSynchronizationCompleted;

        /// <summary>
        /// Event that is raised when the client has not been successfully synchronized.
        /// Note that other mechanisms may cause the ClientSynchronizationLost event to
        /// be raised, thus terminating execution of application synchronization tasks.
        /// </summary>

        event EventHandler ClientSynchronizationFailed;

        /// <summary>
        /// Event that is raised when the client is no longer synchronized.
        /// </summary>

        event EventHandler ClientSynchronizationLost;

        /// <summary>
        /// Provides the subscription mechanism for a task to the synchronization manager
        /// </summary>
        /// <param name="task">A task to be managed as a client synchronization event.</param>

        void AddProcessToSynchronize(IClientSynchronizationTask task);

        /// <summary>
        /// Raises the ClientSynchronizationLost event if synchronization is currently successful(client is
        /// conected to the state provider and processing events in sequence)
        /// </summary>

        new void HandleConnectionLost();

        /// <summary>
        /// Raises the ClientSynchronizationLost event if synchronization is currently successful(client is
        /// conected to the state provider and processing events in sequence)
        /// </summary>

        new void HandleStateSychronizationLost();

        /// <summary>
        /// Synchronizes the entire POS platform.
        /// </summary>
        /// <param name="synchronizationType">The type of synchronization to be performed.</param>

        void Synchronize(SynchronizationType synchronizationType);

        /// <summary>
        /// Synchronizes the entire POS platform: every task, whatever it depends on.
        /// </summary>

        void Synchronize();
    }
}
