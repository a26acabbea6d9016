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
	/// References:
	/// http://stackoverflow.com/questions/2561203/is-theresharp-connection-timeout-to-the-tcpclient-in-silverlight
	/// </remarks>
	public static class SocketExtensions
	{
		/// <summary>
		/// One event shared by every Connect call on every socket; each Connect resets it before
		/// it starts, so every call waits for its own completion.
		/// </summary>
		private static ManualResetEvent _connect = new ManualResetEvent(false);


		/// <summary>
		/// Begins an asynchronous request for a remote host connection.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="host">The host name to connect to.</param>
		/// <param name="port">The port number to connect to.</param>
		/// <param name="requestCallback">The asynchronous method to invoke when the connection is established.</param>
		/// <param name="state">A state object that is passed to the delegate when the operation is complete.</param>
		/// <returns>An <see cref="IAsyncResult"/> instance that represents the status of the asynchronous operation.</returns>
		public static IAsyncResult BeginConnect(this Socket socket, string host, int port, AsyncCallback requestCallback, object state)
		{
			// Each call allocates its own SocketAsyncEventArgs, so concurrent begin calls do not
			// share completion state.
			var args = new SocketAsyncEventArgs();
			args.Completed += SocketAsyncEventArgs_Completed;

			IPAddress ip;
			// A literal IP address gives an IPEndPoint, and any other host string is resolved by
			// name through a DnsEndPoint.
			var endpoint = IPAddress.TryParse(host, out ip) ?
				(EndPoint)new IPEndPoint(ip, port) :
				(EndPoint)new DnsEndPoint(host, port);
			args.RemoteEndPoint = endpoint;
			// The AsyncResult is stored in UserToken, which marks this connect as callback-driven
			// rather than a blocking Connect.
			IAsyncResult result = new AsyncResult(requestCallback, state);
			args.UserToken = result;

			// The callback runs when Completed fires, or directly here when the connect
			// finishes synchronously.
			if (!socket.ConnectAsync(args))
				SocketAsyncEventArgs_Completed(socket, args);
			return result;
		}

		/// <summary>
		/// Begins to asynchronously receive data from a connected <see cref="Socket"/> instance.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="buffer">A <see cref="byte">Byte</see> array that is the storage location for the received data.</param>
		/// <param name="offset">The location in <paramref name="buffer"/> to store the received data.</param>
		/// <param name="size">The number of bytes to receive.</param>
		/// <param name="socketFlags">A bitwise combination of the <see cref="System.Net.Sockets.SocketFlags"/> values.</param>
		/// <param name="callback">The <see cref="System.AsyncCallback"/> to invoke when the operation is complete.</param>
		/// <param name="state">A user-defined object containing information about the receive operation. This object is passed to the <paramref name="callback" /> delegate when the operation is complete.</param>
		/// <returns>An <see cref="System.IAsyncResult"/> that references the asynchronous operation.</returns>
		public static IAsyncResult BeginReceive(this Socket socket, byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback, object state)
		{
			var args = new SocketAsyncEventArgs();
			args.Completed += SocketAsyncEventArgs_Completed;
			args.SetBuffer(buffer, offset, size);

			var result = new AsyncResult(callback, state);
			args.UserToken = result;

			if (!socket.ReceiveAsync(args))
				SocketAsyncEventArgs_Completed(socket, args);
			return result;
		}

		/// <summary>
		/// Begins to asynchronously send data to a connected socket.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="buffer">A <see cref="System.Byte"/> array that is the storage location for the data to send.</param>
		/// <param name="offset">The position in the data buffer at which to begin sending data.</param>
		/// <param name="size">The number of bytes to send.</param>
		/// <param name="socketFlags">A bitwise combination of the <see cref="System.Net.Sockets.SocketFlags"/> values.</param>
		/// <param name="callback">The <see cref="System.AsyncCallback"/> to invoke when the operation is complete.</param>
		/// <param name="state">A user-defined object containing information about the send operation. This object is passed to the <paramref name="callback" /> delegate when the operation is complete.</param>
		/// <returns>An <see cref="System.IAsyncResult"/> that references the asynchronous operation.</returns>
		public static IAsyncResult BeginSend(this Socket socket, byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback, object state)
		{
			// Send is handled synchronously by Send below, so this overload throws
			// NotImplementedException.
			throw new NotImplementedException("Not Yet Implemented in Silverlight");
		}

		/// <summary>
		/// Establishes a connection to a remote host that is specified by an IP address and a port number
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="host">The <see cref="System.Net.IPAddress"/> of the remote host.</param>
		/// <param name="port">The port number of the remote host.</param>
		public static void Connect(this Socket socket, string host, int port)
		{
			// UserToken stays null here, which is how the completion handler tells a blocking
			// Connect from BeginConnect.
			var e = new SocketAsyncEventArgs();
			e.Completed += SocketAsyncEventArgs_Completed;
			// IPAddress.Parse throws FormatException for a host name, so this overload accepts
			// only literal addresses.
			e.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(host), port);
			_connect.Reset();
			if (!socket.ConnectAsync(e))
				SocketAsyncEventArgs_Completed(socket, e);
			// Blocks until the completion handler sets the shared event, and there is no timeout.
			_connect.WaitOne();
		}

		/// <summary>
		/// 	Closes the connection.
		/// </summary>
		/// <remarks>
		/// Silverlight does not support this method.
		/// </remarks>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="reuseSocket">Indicates that the <see cref="Socket"/> can be reused after the method is complete.</param>
		public static void Disconnect(this Socket socket, bool reuseSocket)
		{
		}

		/// <summary>
		/// Ends a pending asynchronous connection request.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="asyncResult">An <see cref="System.IAsyncResult"/> that stores state information for this asynchronous operation.</param>
		public static void EndConnect(this Socket socket, IAsyncResult asyncResult)
		{
		}

		/// <summary>
		/// Ends a pending asynchronous receive.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="asyncResult">An <see cref="System.IAsyncResult"/> that stores state information for this asynchronous operation.</param>
		/// <returns>The number of bytes received</returns>
		public static int EndReceive(this Socket socket, IAsyncResult asyncResult)
		{
			// Reports the count stored by the completion handler, so it is meaningful only after
			// the callback has run.
			return ((AsyncResult)asyncResult).BytesTransferred;
		}

		/// <summary>
		/// Ends a pending asynchronous send.
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="asyncResult">An <see cref="System.IAsyncResult"/> that stores state information for this asynchronous operation.</param>
		/// <returns>The number of bytes sent</returns>
		public static int EndSend(this Socket socket, IAsyncResult asyncResult)
		{
			throw new NotImplementedException("Not Yet Implemented in Silverlight");
		}

		/// <summary>
		/// Sends data to a connected <see cref="Socket"/> .
		/// </summary>
		/// <param name="socket">The <see cref="Socket"/> to extend</param>
		/// <param name="buffer">A <see cref="System.Byte"/> array that is the storage location for the data to send.</param>
		/// <param name="offset">The position in the data buffer at which to begin sending data.</param>
		/// <param name="size">The number of bytes to send.</param>
		/// <param name="socketFlags">A bitwise combination of the <see cref="System.Net.Sockets.SocketFlags"/> values.</param>
		/// <returns>The number of bytes sent to the <see cref="System.Net.Sockets.Socket"/>.</returns>
		public static int Send(this Socket socket, byte[] buffer, int offset, int size, SocketFlags socketFlags)
		{
			var e = new SocketAsyncEventArgs();
			e.Completed += SocketAsyncEventArgs_Completed;
			e.SetBuffer(buffer, offset, size);
			// The socket goes into UserToken so the completion handler can issue another SendAsync
			// for any unsent remainder.
			e.UserToken = socket;
			if (!socket.SendAsync(e))
				SocketAsyncEventArgs_Completed(socket, e);

			// Returns the requested size at once, before any bytes are confirmed as sent.
			return size;
		}

		/// <summary>
		/// Dispatches on LastOperation; a Connect with a null UserToken releases a blocking
		/// Connect, and any other completion goes to the caller's callback.
		/// </summary>
		private static void SocketAsyncEventArgs_Completed(object sender, SocketAsyncEventArgs e)
		{
			if (e.LastOperation == SocketAsyncOperation.Connect)
			{
				if (e.UserToken == null)
				{
					_connect.Set();
				}
				else
				{
					// Uses a cast with as, so a token that is not an AsyncResult gives a
					// NullReferenceException here.
					var result = (e.UserToken as AsyncResult);
					result.Callback(result);
				}
			}
			else if (e.LastOperation == SocketAsyncOperation.Receive)
			{
				var result = (e.UserToken as AsyncResult);
				result.BytesTransferred = e.BytesTransferred;
				result.Callback(result);
			}
			else if (e.LastOperation == SocketAsyncOperation.Send)
			{
				// A partial send moves the buffer window past the bytes already sent and sends
				// again, until the whole Count has gone out.
				if (e.SocketError == SocketError.Success && e.BytesTransferred < e.Count)
				{
					// Example: with Offset 0 and Count 100, after 40 bytes go out the window
					// becomes Offset 40, Count 60.
					e.SetBuffer(e.Offset + e.BytesTransferred, e.Count - e.BytesTransferred);
					var socket = e.UserToken as Socket;
					if (!socket.SendAsync(e))
						SocketAsyncEventArgs_Completed(socket, e);
				}
			}

		}

		/// <summary>
		/// A minimal IAsyncResult that only carries the callback, the state and the byte count;
		/// wait handle and completion flags throw.
		/// </summary>
		private class AsyncResult : IAsyncResult
		{
			private readonly AsyncCallback _callback;
			private readonly object _state;

			public object AsyncState
			{
				get { return _state; }
			}

			public System.Threading.WaitHandle AsyncWaitHandle
			{
				get { throw new NotImplementedException(); }
			}

			internal int BytesTransferred { get; set; }

			internal AsyncCallback Callback
			{
				get { return _callback; }
			}

			public bool CompletedSynchronously
			{
				get { throw new NotImplementedException(); }
			}

			public bool IsCompleted
			{
				get { throw new NotImplementedException(); }
			}

			internal AsyncResult(AsyncCallback callback, object state)
			{
				_callback = callback;
				_state = state;
			}
		}
	}
}
