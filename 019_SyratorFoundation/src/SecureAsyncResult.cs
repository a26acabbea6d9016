/*
 * Wraps an inner IAsyncResult for a secure operation, adding the socket and whether the local side
 * acts as client. AsyncWaitHandle, CompletedSynchronously and IsCompleted are read from the
 * wrapped result. AsyncState returns the state object passed to the constructor, so callers see
 * their own state rather than the inner one.
 */
#region Using Directives

using System;
using System.Net.Sockets;
using System.Threading;

#endregion

namespace Syrator.Foundation
{
    internal class SecureAsyncResult : IAsyncResult
    {
        private readonly bool _isClient;
        private readonly IAsyncResult _result;
        private readonly Socket _socket;
        private readonly object _state;

        public object AsyncState
        {
            get { return _state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return _result.AsyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return _result.CompletedSynchronously; }
        }

        public bool IsClient
        {
            get { return _isClient; }
        }

        public bool IsCompleted
        {
            get { return _result.IsCompleted; }
        }

        /// <summary>
        /// Gives internal code the wrapped result that supplies the completion status.
        /// </summary>
        internal IAsyncResult Result
        {
            get { return _result; }
        }

        internal Socket Socket
        {
            get { return _socket; }
        }

        internal SecureAsyncResult(IAsyncResult result, object state, Socket socket, bool isClient)
        {
            _result = result;
            _state = state;
            _socket = socket;
            _isClient = isClient;
        }
    }
}
