using System;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Service for notifying of connection events.
    /// </summary>
    public interface IConnectionEventService : IDisposable
    {
        /// <summary>
        /// Invoked when a connection succeeds.
        /// </summary>
        event EventHandler Connected;

        /// <summary>
        /// Invoked when a connection fails.
        /// </summary>
        event EventHandler ConnectionFailed;

        /// <summary>
        /// Invoked when a connection is lost.
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// Invoked when the state connection succeeds and state has been initialized.
        /// </summary>
        event EventHandler StateInitialized;

        /// <summary>
        ///  Invoked when synchronization fails.
        /// </summary>
        event EventHandler SynchronizationFailed;

        /// <summary>
        /// Invoked when the client synchronizes with the server.
        /// </summary>
        event EventHandler Synchronized;

        /// <summary>
        /// Raises the <see cref="Connected"/> event.
        /// </summary>
        void RaiseConnected();

        /// <summary>
        /// Raises the <see cref="ConnectionFailed"/> event.
        /// </summary>
        void RaiseConnectionFailed();

        /// <summary>
        /// Raises the <see cref="Disconnected"/> event.
        /// </summary>
        void RaiseDisconnected();

        /// <summary>
        /// Raises the <see cref="StateInitialized"/> event.
        /// </summary>
        void RaiseStateInitialized();

        /// <summary>
        /// Raises the <see cref="Synchronized"/> event.
        /// </summary>
        void RaiseSynchronized();

        /// <summary>
        /// Raises the <see cref="SynchronizationFailed "/> event.
        /// </summary>
        void RaiseSynchronizationFailed();
    }
}
