/*
 * Holds a caller's AsyncCallback and state object together with a socket, an AutoResetEvent, a
 * byte count and a thread id. It carries the same extras as AsyncResult but keeps the callback
 * instead of a wrapped IAsyncResult. Every value is set once in the constructor and exposed
 * read-only.
 */
#region Using Directives

using System;
using System.Net.Sockets;
using System.Threading;

#endregion

namespace Syrator.Foundation
{
    internal class AsyncState
    {
        private readonly int _byteCount;
        private readonly AsyncCallback _callback;
        private readonly AutoResetEvent _event;
        private readonly Socket _socket;
        private readonly object _state;

        internal int ByteCount
        {
            get { return _byteCount; }
        }

        internal AsyncCallback Callback
        {
            get { return _callback; }
        }

        internal AutoResetEvent Event
        {
            get { return _event; }
        }

        internal Socket Socket
        {
            get { return _socket; }
        }

        internal object State
        {
            get { return _state; }
        }

        /// <summary>
        /// Zero unless a thread id is passed to the constructor.
        /// </summary>
        internal int ThreadId { get; }

        internal AsyncState(AsyncCallback callback, object state, Socket socket, AutoResetEvent evt, int byteCount, int threadId = 0)
        {
            _callback = callback;
            _state = state;
            _socket = socket;
            _event = evt;
            _byteCount = byteCount;
            ThreadId = threadId;
        }
    }
}
