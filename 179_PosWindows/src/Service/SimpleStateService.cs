using System;
using Pos.Windows.Connectivity;
using Pos.Windows.Interfaces;
using Pos.Windows.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Brings the terminal's state from the server: each synchronization asks for the current
    /// state over the server connection (it replaces the client's data set) and raises
    /// StateInitialized the first time it succeeds, StateSynchronized every time.
    /// </summary>
    public class SimpleStateService : ISimpleStateService, IClientSynchronizationTask, INeedInitializationAfterConnectionAttempted
    {
        private readonly ClientInterface _clientInterface;
        private readonly IConnectionManager _connectionManager;
        private bool _isInitialized;

        public SimpleStateService(ClientInterface clientInterface, IConnectionManager connectionManager)
        {
            _clientInterface = clientInterface;
            _connectionManager = connectionManager;
        }

        public event EventHandler StateInitialized;

        public event EventHandler StateSynchronized;

        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

        /// <summary>
        /// Nothing to prepare: the state comes with the first synchronization.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus();
            if (!_connectionManager.SafeExecute(ConnectionPreference.ServerConnection, () => _clientInterface.GetCurrentState()))
            {
                return status.SetFailure().AddJitter();
            }

            if (!_isInitialized)
            {
                _isInitialized = true;
                StateInitialized?.Invoke(this, EventArgs.Empty);
            }

            StateSynchronized?.Invoke(this, EventArgs.Empty);
            return status.SetSuccessful();
        }
    }
}
