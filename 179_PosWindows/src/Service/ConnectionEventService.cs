/*
 * Serves as a shared hub for connection and synchronization status. Callers invoke the Raise
 * methods, and each one fires its matching event with this instance as sender and empty arguments.
 * A raise with no subscribers does nothing. Subscribers run synchronously on the thread that
 * raised the event.
 */
using System;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
    public class ConnectionEventService : IConnectionEventService, IDisposable
    {
        #region Events
        public event EventHandler Connected;
        public event EventHandler ConnectionFailed;
        public event EventHandler Disconnected;
        public event EventHandler StateInitialized;
        public event EventHandler SynchronizationFailed;
        public event EventHandler Synchronized;
        #endregion

        #region Event Handlers
        public void Dispose()
        {

        }

        public void RaiseConnected()
        {
            // The null-conditional invoke reads the delegate once, so an unsubscribe racing this
            // call cannot cause a null reference here.
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseConnectionFailed()
        {
            ConnectionFailed?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseStateInitialized()
        {
            StateInitialized?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSynchronizationFailed()
        {
            SynchronizationFailed?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSynchronized()
        {
            Synchronized?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
