/*
 * Wraps one TCP socket, optionally layered with an SslStream, behind ITransport, with blocking and
 * Begin/End asynchronous send, receive and TLS handshake. Socket and stream fields are guarded by
 * _lockObject. Async calls carry the socket they started on, so the End methods reject completions
 * from a socket that has since been closed or replaced. Writes are serialized by an auto-reset
 * event taken in BeginSend and released in EndSend. Once an SslStream exists, all reads and writes
 * go through it, and most connection failures come back as false rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Syrator.Collections.Generic;
using Syrator.Foundation.Connections;
using Syrator.Net;
using Syrator.Net.Sockets;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation {
	internal class TcpTransport : ITransport, IDisposable {
		/// <summary>
		/// Certificate serial numbers accepted even when validation reports errors; consulted only
		/// on the client side.
		/// </summary>
		private readonly HashSet< String > _certificateOverrides;
		private String _host;
		private readonly ILogger< TcpTransport > _logger;
		private AsyncConnectManager _asyncConnect = new AsyncConnectManager();
		private readonly Object _lockObject = new Object();
		private Int32 _port;
		/// <summary>
		/// True when this instance holds a connected socket, either accepted or after a successful
		/// Connect. Disconnect closes the socket only then, and only once.
		/// </summary>
		private Boolean _previousConnect;
		private Socket _socket;
		private SslStream _sslStream;
		/// <summary>
		/// Starts signalled so the first BeginSend proceeds; each send takes it and EndSend gives
		/// it back.
		/// </summary>
		private AutoResetEvent _writeIdleEvent;
		/// <summary>
		/// The setter replaces host and port, which the next Connect uses.
		/// </summary>
		public String Address {
			get => NetworkHelper.MakeAddressString( _host, _port );
			set {
				NetworkHelper.ParseAddress( value, out var host, out var port );
				_host = host;
				_port = port;
			}
		}

		public Boolean Connected {
			get {
				lock( _lockObject ) {
					return _socket != null && _socket.Connected;
				}
			}
		}

		public String RemoteAddress {
			get {
				lock( _lockObject ) {
					return _socket?.RemoteEndPoint?.ToString();
				}
			}
		}

		/// <summary>
		/// Wraps an already-accepted socket, so _previousConnect is true and Disconnect will close
		/// it.
		/// </summary>
		internal TcpTransport( Socket socket, ILogger< TcpTransport > logger ) {
			_socket = socket;
			_logger = logger;
			_certificateOverrides = new HashSet< String >();
			_previousConnect = true;
			_writeIdleEvent = new AutoResetEvent( true );
		}

		/// <summary>
		/// Creates an unconnected IPv4 socket; Connect must follow.
		/// </summary>
		internal TcpTransport( String host, Int32 port, List< String > certificateOverrides, ILogger< TcpTransport > logger ) {
			_host = host;
			_port = port;
			_logger = logger;
			_certificateOverrides = CollectionHelper.IsNullOrEmpty( certificateOverrides ) ? new HashSet< String >() : new HashSet< String >( certificateOverrides );
			CreateSocket();
		}

		/// <summary>
		/// Rebuilds the result with the socket, write event and byte count captured when the
		/// operation began, so EndReceive and EndSend can check for a stale socket, then calls the
		/// caller's callback.
		/// </summary>
		private static void AsyncCallback( IAsyncResult result ) {
			var state = ( AsyncState )result.AsyncState;
			var innerResult = new AsyncResult( result, state.State, state.Socket, state.Event, state.ByteCount, state.ThreadId );
			state.Callback( innerResult );
		}

		/// <summary>
		/// Returns false when not connected or on IOException; other exceptions are rethrown unless
		/// the socket has dropped.
		/// </summary>
		public Boolean BeginReceive( Byte[] buffer, Int32 position, Int32 length, AsyncCallback callback, Object state ) {
			lock( _lockObject ) {
				if( _socket == null || !_socket.Connected ) {
					return false;
				}

				try {
					var threadId = Thread.CurrentThread.ManagedThreadId;
					var tcpState = new AsyncState( callback, state, _socket, _writeIdleEvent, length, threadId );
					if( _sslStream != null ) {
						_sslStream.BeginRead( buffer, position, length, AsyncCallback, tcpState );
					}
					else {
						_socket.BeginReceive( buffer, position, length, SocketFlags.None, AsyncCallback, tcpState );
					}
				}
				catch( IOException e ) {
					_logger.LogError( e, "Error receiving data." );
					return false;
				}
				catch {
					if( !_socket.Connected ) {
						return false;
					}

					throw;
				}

				return true;
			}
		}

		/// <summary>
		/// Creates the SslStream outside the try, so an existing stream throws to the caller, then
		/// starts the handshake. A client authenticates against _host; completion arrives through
		/// SecureAsyncCallback and must be finished with EndSecure.
		/// </summary>
		public Boolean BeginSecure( Connections.SecurityMode securityMode, Boolean isClient, X509Certificate certificate, AsyncCallback callback, Object state ) {
			lock( _lockObject ) {
				if( _socket == null || !_socket.Connected ) {
					return false;
				}

				var tcpState = new SecureAsyncState( callback, state, _socket, isClient );
				CreateSecureStream( isClient );
				try {
					if( isClient ) {
						_sslStream.BeginAuthenticateAsClient( _host, SecureAsyncCallback, tcpState );
					}
					else {
						_sslStream.BeginAuthenticateAsServer( certificate, SecureAsyncCallback, tcpState );
					}

					return true;
				}
				catch( IOException e ) {
					if( _socket.Connected ) {
						var error = $"Failed establishing secure connection:  {e.Message}";
						_logger.LogError( e, error );
						Disconnect();
					}

					return false;
				}
				catch {
					if( !_socket.Connected ) {
						return false;
					}

					throw;
				}
			}
		}

		/// <summary>
		/// Fields are copied under the lock and the write gate is awaited outside it, so a queued
		/// send does not block EndSend, which needs the lock to release the gate. A gate already
		/// disposed by Close yields false.
		/// </summary>
		public Boolean BeginSend( Byte[] buffer, Int32 position, Int32 length, AsyncCallback callback, Object state ) {
			Socket socket;
			SslStream sslStream;
			AutoResetEvent writeIdleEvent;
			lock( _lockObject ) {
				if( _socket == null || !_socket.Connected ) {
					return false;
				}

				socket = _socket;
				sslStream = _sslStream;
				writeIdleEvent = _writeIdleEvent;
			}

			try {
				var tcpState = new AsyncState( callback, state, socket, writeIdleEvent, length, 0 );
				try {
					writeIdleEvent.WaitOne();
				}
				catch( ObjectDisposedException ) {
					return false;
				}

				if( sslStream != null ) {
					sslStream.BeginWrite( buffer, position, length, AsyncCallback, tcpState );
				}
				else {
					socket.BeginSend( buffer, position, length, SocketFlags.None, AsyncCallback, tcpState );
				}
			}
			catch {
				// Releases the gate when the send fails to start; otherwise no EndSend would run
				// and later sends would block.
				if( writeIdleEvent != null ) {
					try {
						writeIdleEvent.Set();
					}
					catch( ObjectDisposedException ) { }
				}

				if( !socket.Connected ) {
					return false;
				}

				throw;
			}

			return true;
		}

		/// <summary>
		/// Nulls every field, so later calls report not connected and Connect builds a fresh
		/// socket.
		/// </summary>
		public void Close() {
			lock( _lockObject ) {
				if( _writeIdleEvent != null ) {
					_writeIdleEvent.Dispose();
					_writeIdleEvent = null;
				}

				if( _sslStream != null ) {
					_sslStream.Close();
					_sslStream = null;
				}

				if( _socket != null ) {
					_socket.Close();
					_socket = null;
				}
			}
		}

		/// <summary>
		/// Recreates the socket after Close and wraps connect failures in ConnectException.
		/// Timeouts and InvalidOperationException close the socket so the next attempt starts
		/// clean.
		/// </summary>
		public void Connect( Int32 timeout ) {
			lock( _lockObject ) {
				if( _socket == null ) {
					CreateSocket();
				}

				try {
					_asyncConnect.Connect( _socket, _host, _port, timeout );
				}
				catch( ArgumentException e ) {
					// Matched by message text, so only the unspecified-address error is wrapped;
					// other ArgumentExceptions propagate unchanged.
					if( e.Message.Contains( "IPv4 address 0.0.0.0 and IPv6 address ::0 are unspecified addresses that cannot be used as a target address." ) ) {
						throw new ConnectException( Address, e );
					}

					throw;
				}
				catch( SocketException e ) {
					if( e.SocketErrorCode == SocketError.TimedOut ) {
						Close();
					}

					throw new ConnectException( Address, e );
				}
				catch( InvalidOperationException e ) {
					Close();
					throw new ConnectException( Address, e );
				}

				_previousConnect = true;
			}
		}

		private void CreateSocket() {
			// NoDelay disables Nagle batching, so small writes go out immediately.
			_socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp ) {
				NoDelay = true
			};
			_writeIdleEvent = new AutoResetEvent( true );
		}

		/// <summary>
		/// Only one stream per socket. A client with certificate overrides gets the custom
		/// validation callback; every other case uses the default validation.
		/// </summary>
		private void CreateSecureStream( Boolean isClient ) {
			if( _sslStream != null ) {
				throw new InvalidOperationException( "Secure stream already created" );
			}

			if( isClient && _certificateOverrides.Count > 0 ) {
				_sslStream = new SslStream( new NetworkStream( _socket ), false, RemoteCertificateValidationCallback );
			}
			else {
				_sslStream = new SslStream( new NetworkStream( _socket ) );
			}
		}

		public void Dispose() {
			lock( _lockObject ) {
				if( _socket != null ) {
					Close();
				}

				_asyncConnect?.Dispose();
				_asyncConnect = null;
			}
		}

		/// <summary>
		/// Errors from shutdown and disconnect are swallowed because the peer may already be gone;
		/// the socket is then closed if this instance still holds a connection.
		/// </summary>
		public void Disconnect() {
			lock( _lockObject ) {
				if( _socket != null && _socket.Connected ) {
					try {
						_socket.Shutdown( SocketShutdown.Both );
					}
					catch( SocketException ) { }

					try {
						_socket.Disconnect( false );
					}
					catch( NullReferenceException ) { }
				}

				if( _previousConnect ) {
					Close();
					_previousConnect = false;
				}
			}
		}

		/// <summary>
		/// Returns false for a completion from an older socket or a dropped connection. Zero bytes
		/// means the peer closed, so the socket is disconnected. An IOException wrapping a socket
		/// or Win32 error also disconnects; other errors are rethrown while the socket stays
		/// connected.
		/// </summary>
		public Boolean EndReceive( IAsyncResult result, out Int32 bytesReceived ) {
			lock( _lockObject ) {
				var tcpResult = ( AsyncResult )result;
				bytesReceived = 0;
				if( tcpResult.Socket != _socket || !_socket.Connected ) {
					return false;
				}

				try {
					if( _sslStream != null ) {
						bytesReceived = _sslStream.EndRead( tcpResult.Result );
					}
					else {
						bytesReceived = _socket.EndReceive( tcpResult.Result );
					}

					if( bytesReceived == 0 ) {
						Disconnect();
						return false;
					}
				}
				catch( IOException ex ) {
					if( !_socket.Connected ) {
						return false;
					}

					if( ex.InnerException != null ) {
						if( ex.InnerException is SocketException ) {
							Disconnect();
							return false;
						}

						if( ex.InnerException is System.ComponentModel.Win32Exception ) {
							_logger.LogError( ex, "Win32 error during EndReceive" );
							Disconnect();
							return false;
						}
					}

					throw;
				}
				catch( SocketException se ) {
					if( !_socket.Connected ) {
						return false;
					}

					_logger.LogError( se, "Unexpected socket exception during EndReceive" );
					return false;
				}
				catch {
					if( !_socket.Connected ) {
						return false;
					}

					throw;
				}

				return true;
			}
		}

		/// <summary>
		/// Finishes a handshake begun by BeginSecure. On authentication, Win32 or I/O failure it
		/// logs, disconnects while still connected, and returns false.
		/// </summary>
		public Boolean EndSecure( IAsyncResult result ) {
			lock( _lockObject ) {
				var tcpResult = ( SecureAsyncResult )result;
				if( tcpResult.Socket != _socket || !_socket.Connected ) {
					return false;
				}

				try {
					if( tcpResult.IsClient ) {
						_sslStream.EndAuthenticateAsClient( tcpResult.Result );
					}
					else {
						_sslStream.EndAuthenticateAsServer( tcpResult.Result );
					}

					return true;
				}
				catch( AuthenticationException e ) {
					var error = $"Failed establishing secure connection:  {e.Message}";
					_logger.LogError( e, error );
					if( _socket.Connected ) {
						Disconnect();
					}

					return false;
				}
				catch( System.ComponentModel.Win32Exception e ) {
					var error = $"Failed establishing secure connection:  {e.Message}";
					_logger.LogError( e, error );
					if( _socket.Connected ) {
						Disconnect();
					}

					return false;
				}
				catch( IOException e ) {
					if( _socket.Connected ) {
						var error = $"Failed establishing secure connection:  {e.Message}";
						_logger.LogError( e, error );
						Disconnect();
					}

					return false;
				}
			}
		}

		/// <summary>
		/// SslStream.EndWrite returns no count, so the byte count recorded at BeginSend is reported
		/// instead.
		/// </summary>
		public Boolean EndSend( IAsyncResult result, out Int32 bytesSent ) {
			lock( _lockObject ) {
				var tcpResult = ( AsyncResult )result;
				bytesSent = 0;
				try {
					if( tcpResult.Socket != _socket || !_socket.Connected ) {
						return false;
					}

					try {
						if( _sslStream != null ) {
							_sslStream.EndWrite( tcpResult.Result );
							bytesSent = tcpResult.ByteCount;
						}
						else {
							bytesSent = _socket.EndSend( tcpResult.Result );
						}
					}
					catch( IOException ex ) {
						if( !_socket.Connected ) {
							return false;
						}

						if( ex.InnerException != null && ex.InnerException is SocketException ) {
							_logger.LogError( ex, "Socket error during EndSend" );
							Disconnect();
							return false;
						}

						throw;
					}
					catch( SocketException se ) {
						if( !_socket.Connected ) {
							return false;
						}

						_logger.LogError( se, "Unexpected socket exception during EndSend" );
						Disconnect();
						return false;
					}
					catch {
						if( !_socket.Connected ) {
							return false;
						}

						throw;
					}

					return true;
				}
				finally {
					// Runs on every path, including stale-socket results, so the write gate is
					// always released for the next BeginSend.
					var evt = tcpResult.Event;
					if( evt != null ) {
						try {
							evt.Set();
						}
						catch( ObjectDisposedException ) { }
					}
				}
			}
		}

		/// <summary>
		/// Accepts certificates that passed validation, and otherwise only those whose serial
		/// number is listed in the overrides.
		/// </summary>
		private Boolean RemoteCertificateValidationCallback( Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors ) {
			if( sslPolicyErrors == SslPolicyErrors.None ) {
				return true;
			}

			return _certificateOverrides.Contains( certificate.GetSerialNumberString() );
		}

		/// <summary>
		/// Blocking handshake, supporting only Ssl mode. A server requires TLS 1.2, asks for no
		/// client certificate, and checks revocation. A client's read timeout applies only during
		/// the handshake.
		/// </summary>
		public Boolean Secure( Connections.SecurityMode securityMode, Boolean isClient, X509Certificate certificate, Int32 readTimeout ) {
			if( securityMode != Connections.SecurityMode.Ssl ) {
				throw new NotSupportedException();
			}

			lock( _lockObject ) {
				if( _socket == null || !_socket.Connected ) {
					return false;
				}

				CreateSecureStream( isClient );
				var oldTimeout = _sslStream.ReadTimeout;
				try {
					if( isClient ) {
						_sslStream.ReadTimeout = readTimeout;
						_sslStream.AuthenticateAsClient( _host );
					}
					else {
						_sslStream.AuthenticateAsServer( certificate, false, SslProtocols.Tls12, true );
					}

					return true;
				}
				catch( AuthenticationException e ) {
					var error = $"Failed establishing secure connection:  {e.Message}";
					_logger.LogError( e, error );
					Disconnect();
					return false;
				}
				catch( IOException e ) {
					if( _socket.Connected ) {
						var error = $"Failed establishing secure connection:  {e.Message}";
						_logger.LogError( e, error );
						Disconnect();
					}

					return false;
				}
				finally {
					// Disconnect in the catch blocks can close and null the stream, hence the null
					// check before restoring the timeout.
					if( _sslStream != null ) {
						_sslStream.ReadTimeout = oldTimeout;
					}
				}
			}
		}

		private static void SecureAsyncCallback( IAsyncResult result ) {
			var state = ( SecureAsyncState )result.AsyncState;
			var innerResult = new SecureAsyncResult( result, state.State, state.Socket, state.IsClient );
			state.Callback( innerResult );
		}

		/// <summary>
		/// Blocking send. The raw socket loops over partial sends; for example, length 1000 with a
		/// first Send of 600 sends the remaining 400 from position+600. SslStream.Write writes
		/// everything in one call.
		/// </summary>
		public Boolean Send( Byte[] buffer, Int32 position, Int32 length ) {
			lock( _lockObject ) {
				if( _socket == null || !_socket.Connected ) {
					return false;
				}

				var totalBytesSent = 0;
				try {
					if( _sslStream != null ) {
						_sslStream.Write( buffer, position + totalBytesSent, length );
						totalBytesSent = length;
					}
					else {
						do {
							totalBytesSent += _socket.Send( buffer, position + totalBytesSent, length - totalBytesSent, SocketFlags.None );
						}
						while( totalBytesSent < length );
					}
				}
				catch {
					if( !_socket.Connected ) {
						return false;
					}

					throw;
				}

				return true;
			}
		}
	}
}
