/*
 * Connects a socket with a timeout by waiting on an event that the asynchronous connect callback
 * sets. The event and the cancel flag live on the instance and are reused across calls, so Connect
 * resets both before starting.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Syrator.Net.Sockets
{
    public class AsyncConnectManager : IDisposable
    {
        private readonly ManualResetEvent _event = new ManualResetEvent(false);
        private readonly object _lockObject = new object();

        private bool _cancel;

        public void Connect(Socket socket, string host, int port, int timeout)
        {
            _cancel = false;
            _event.Reset();

            var result = socket.BeginConnect(host, port, ConnectCallback, null);

            if (_event.WaitOne(timeout))
            {
                // EndConnect completes the operation and rethrows any connection failure to the
                // caller.
                socket.EndConnect(result);
            }
            else
            {
                // The lock orders this check against the callback: a connect that finishes just
                // after the timeout is still ended normally; otherwise _cancel stops a late
                // callback from setting the event, the socket is closed and TimedOut is thrown.
                lock (_lockObject)
                {
                    if (_event.WaitOne(0))
                    {
                        socket.EndConnect(result);
                    }
                    else
                    {
                        _cancel = true;
                        socket.Close();
                        throw new SocketException((int)SocketError.TimedOut);
                    }
                }
            }
        }

        private void ConnectCallback(object state)
        {
            lock (_lockObject)
            {
                if (!_cancel)
                {
                    _event.Set();
                }
            }
        }

        public void Dispose()
        {
            _event.Close();
        }
    }
}
