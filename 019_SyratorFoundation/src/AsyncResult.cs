/*
 * Wraps an inner IAsyncResult together with a socket, an AutoResetEvent, a byte count and a thread
 * id. AsyncWaitHandle, CompletedSynchronously and IsCompleted are read through to the wrapped
 * result. AsyncState instead returns the state object given to the constructor, not the inner
 * result's state. Messenger casts the result its receive callback gets to this type and uses
 * ThreadId to decide whether to re-queue the work.
 */
#region Using Directives

using System;
using System.Net.Sockets;
using System.Threading;

#endregion

namespace Syrator.Foundation
{
    internal class AsyncResult : IAsyncResult
    {
        private readonly AutoResetEvent _event;
        private readonly int _byteCount;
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

        internal int ByteCount
        {
            get { return _byteCount; }
        }

        public bool CompletedSynchronously
        {
            get { return _result.CompletedSynchronously; }
        }

        public AutoResetEvent Event
        {
            get { return _event; }
        }

        public bool IsCompleted
        {
            get { return _result.IsCompleted; }
        }

        internal IAsyncResult Result
        {
            get { return _result; }
        }

        internal Socket Socket
        {
            get { return _socket; }
        }

        /// <summary>
        /// Zero unless a thread id is passed to the constructor; Messenger rebuilds a copy without
        /// one before re-queuing.
        /// </summary>
        internal int ThreadId { get; }

        internal AsyncResult(IAsyncResult result, object state, Socket socket, AutoResetEvent evt, int byteCount, int threadId = 0)
        {
            _result = result;
            _state = state;
            _socket = socket;
            _event = evt;
            _byteCount = byteCount;
            ThreadId = threadId;
        }
    }
}
