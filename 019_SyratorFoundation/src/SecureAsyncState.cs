/*
 * Holds a caller's AsyncCallback and state object with a socket and a client flag, all fixed at
 * construction and exposed read-only. It carries the same socket and flag as SecureAsyncResult,
 * with the callback in place of a wrapped IAsyncResult.
 */
#region Using Directives

using System;
using System.Net.Sockets;

#endregion

namespace Syrator.Foundation
{
    internal class SecureAsyncState
    {
        private readonly AsyncCallback _callback;
        private readonly bool _isClient;
        private readonly Socket _socket;
        private readonly object _state;

        internal AsyncCallback Callback
        {
            get { return _callback; }
        }

        internal bool IsClient
        {
            get { return _isClient; }
        }

        internal Socket Socket
        {
            get { return _socket; }
        }

        internal object State
        {
            get { return _state; }
        }

        internal SecureAsyncState(AsyncCallback callback, object state, Socket socket, bool isClient)
        {
            _callback = callback;
            _state = state;
            _socket = socket;
            _isClient = isClient;
        }
    }
}
