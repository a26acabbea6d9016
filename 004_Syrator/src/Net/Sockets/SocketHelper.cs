using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Syrator.Net.Sockets
{
	/// <summary>
	/// Provides helper methods for the <see cref="System.Net.Sockets.Socket"/> class.
	/// </summary>
	/// <remarks>
	/// This helper provides a "hack" workaround to the inability to specify a connection timeout.
	/// </remarks>
	public static class SocketHelper
	{
		/// <summary>
		/// Establishes a socket connection to a remote host that is specified by an IP address and a port number.
		/// </summary>
		/// <param name="source">The <see cref="System.Net.Sockets.Socket"/> containing this extension method.</param>
		/// <param name="address">The <see cref="System.Net.IPAddress"/> of the remote host.</param>
		/// <param name="port">The port number of the remote host.</param>
		/// <param name="timeout">The timeout (in milliseconds) of the connection attempt.</param>
		public static void Connect(this Socket source, IPAddress address, int port, int timeout)
		{
			// The using disposes the wait handle even when a timeout or connect error is thrown.
			using (var waitHandle = new ManualResetEvent(false))
			{
				var state = new ConnectState(source, waitHandle);
				source.BeginConnect(address, port, ConnectCallback, state);

				// On timeout, setting Aborted under the lock keeps a late callback from calling
				// EndConnect or signalling a disposed handle.
				if (!waitHandle.WaitOne(timeout))
				{
					lock (state.LockObject)
					{
						state.Aborted = true;
						// Closing the socket cancels the pending connect, so the socket cannot be
						// reused after a timeout.
						source.Close();
					}

					throw new TimeoutException(string.Format("Timeout exceeded connecting to {0}:{1}", address.ToString(), port.ToString()));
				}

				// Errors caught in the callback are rethrown on the caller's thread.
				if (state.Error != null)
					throw state.Error;
			}
		}

		/// <summary>
		/// Runs on an I/O thread and takes the same lock as the timeout path, so exactly one of the
		/// two handles completion.
		/// </summary>
		private static void ConnectCallback(IAsyncResult result)
		{
			var state = (ConnectState)result.AsyncState;
			lock (state.LockObject)
			{
				if (!state.Aborted)
				{
					try
					{
						state.Socket.EndConnect(result);
					}
					catch (Exception ex)
					{
						state.Error = ex;
					}
					finally
					{
						// Set in finally, so the waiting caller is released on both success and
						// failure.
						state.Event.Set();
					}
				}
			}
		}

		/// <summary>
		/// Connects a client to a remote host using the specified IP address and port number.
		/// </summary>
		/// <param name="source">The <see cref="System.Net.Sockets.TcpClient"/> containing this extension method.</param>
		/// <param name="address">The <see cref="System.Net.IPAddress"/> of the host to which you intend to connect.</param>
		/// <param name="port">The port number of the host to which you intend to connect.</param>
		/// <param name="timeout">The timeout (in milliseconds) of the connection attempt.</param>
		public static void Connect(this TcpClient source, IPAddress address, int port, int timeout)
		{
			Connect(source.Client, address, port, timeout);
		}

		/// <summary>
		/// Shared between the caller and the callback; Aborted and Error are read and written under
		/// LockObject or after the event is set.
		/// </summary>
		private class ConnectState
		{
			private readonly object _lockObject = new object();
			private readonly Socket _socket;
			private readonly ManualResetEvent _event;

			internal bool Aborted { get; set; }

			internal Exception Error { get; set; }

			internal ManualResetEvent Event
			{
				get { return _event; }
			}

			internal object LockObject
			{
				get { return _lockObject; }
			}

			internal Socket Socket
			{
				get { return _socket; }
			}

			internal ConnectState(Socket socket, ManualResetEvent evt)
			{
				_socket = socket;
				_event = evt;
			}
		}
	}
}
