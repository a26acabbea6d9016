/*
 * Tracks outstanding requests on one connection by a one-byte message id, matches incoming replies
 * to them, and wakes whoever is waiting. A request registered with a null callback is synchronous:
 * its reply is parked in _replies and its event is set, and WaitForReply collects it. A request
 * with a callback gets its reply or error on the thread pool. Incoming traffic restarts the
 * timeout clocks of related requests, and a shared one-shot timer fails monitored requests whose
 * deadlines pass. All tables are guarded by _lockObject, Enable must run before requests are
 * accepted, and Disable fails every pending request and waits for the table to drain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Syrator.Foundation.Connections;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation {
	internal class ReplyManager : IDisposable {
		private readonly IConnection _connection;
		/// <summary>
		/// Signalled while no requests are registered; AddRequest resets it, RemoveRequest sets it
		/// when the table empties, and Disable blocks on it.
		/// </summary>
		private readonly ManualResetEvent _inactiveEvent = new ManualResetEvent( true );
		private readonly ILogger<ReplyManager> _logger;
		/// <summary>
		/// Always armed one-shot (period -1) for the nearest pending deadline, then re-armed from
		/// its own callback.
		/// </summary>
		private readonly Timer _monitorTimer;
		private readonly object _lockObject = new Object();
		/// <summary>
		/// Replies for synchronous requests that WaitForReply has not yet collected, keyed by
		/// message id.
		/// </summary>
		private readonly Dictionary< byte, Reply > _replies = new Dictionary< byte, Reply >();
		/// <summary>
		/// Reset once all 255 usable ids (1..255) are taken; set again on every removal and on
		/// Disable, releasing callers blocked in AddRequest.
		/// </summary>
		private readonly ManualResetEvent _requestBufferVacancyEvent = new ManualResetEvent( true );
		private readonly Dictionary< byte, RequestInfo > _requests = new Dictionary< byte, RequestInfo >();
		private bool _enabled;
		/// <summary>
		/// Last id handed out; the search for the next id starts one past it.
		/// </summary>
		private byte _lastMessageId;
		/// <summary>
		/// Zero means no override; -1 forces an infinite wait; any other value raises shorter
		/// timeouts up to it.
		/// </summary>
		private int _timeoutOverride;

		internal bool Enabled => _enabled;

		internal ReplyManager( IConnection connection, ILogger<ReplyManager> logger ) {
			_connection = connection;
			_logger = logger;
			_monitorTimer = new Timer( Timer_Callback );
		}

		/// <summary>
		/// Ignored while disabled; updateMatch is false because the matched request has just been
		/// signalled, and a callback request has already been removed.
		/// </summary>
		internal void AddReply( Reply reply ) {
			lock( _lockObject ) {
				if( !_enabled ) {
					return;
				}

				if( _requests.TryGetValue( reply.MessageId, out var info ) ) {
					Signal( info, reply, null );
				}

				AdjustReplyWaits( reply.Type, reply.MessageId, false );
			}
		}

		/// <summary>
		/// Loops until the request gets an id and is registered, throwing
		/// TransportDisconnectedException when disabled. When the table is full it blocks on the
		/// vacancy event, then rechecks under the lock, since another caller may take the freed
		/// slot first.
		/// </summary>
		internal void AddRequest( RequestBase request, ManualResetEvent evt, Action< Reply, Exception > callback ) {
			var finished = false;
			var logError = true;
			do {
				// The full-buffer error is logged only once per call, however many times the loop
				// waits.
				if( _requests.Count == Byte.MaxValue ) {
					if( logError ) {
						_logger.LogError( "Reply Manager Request Buffer Full" );
						logError = false;
					}

					_requestBufferVacancyEvent.WaitOne();
				}

				lock( _lockObject ) {
					if( !_enabled ) {
						throw new TransportDisconnectedException( _connection.Address );
					}

					if( _requests.Count == Byte.MaxValue ) {
						continue;
					}

					SetMessageId( request );
					var info = new RequestInfo( request, evt, callback );
					_requests.Add( request.MessageId, info );
					finished = true;
					// Filling the last id closes the gate for later callers until RemoveRequest
					// frees one.
					if( _requests.Count == Byte.MaxValue ) {
						_requestBufferVacancyEvent.Reset();
					}

					_inactiveEvent.Reset();
				}
			}
			while( !finished );
		}

		/// <summary>
		/// Restarts StartTick for requests this message counts as progress for; the caller must
		/// hold the lock. The entry with the message's own id gets updateMatch. If the message is a
		/// reply to a known request, requests registered after that one are refreshed. Otherwise
		/// only heartbeat requests are. Example: reply to id 5 (OriginalTick 1000) refreshes id 6
		/// (1200) but not id 4 (900).
		/// </summary>
		private void AdjustReplyWaits( MessageType type, byte messageId, Boolean updateMatch ) {
			var waitingtick = 0;
			RequestInfo reqInfo;
			if( type == MessageType.Reply && _requests.TryGetValue( messageId, out reqInfo ) ) {
				waitingtick = reqInfo.OriginalTick;
			}

			var tick = Environment.TickCount;
			foreach( var kvp in _requests ) {
				var update = kvp.Key == messageId ? updateMatch : waitingtick == 0 ? kvp.Value.Request.Type == MessageType.Heartbeat : waitingtick < kvp.Value.OriginalTick;
				if( update ) {
					kvp.Value.StartTick = tick;
				}
			}
		}

		/// <summary>
		/// Fails every pending request. Synchronous waiters get their event set with no reply and
		/// then throw on seeing _enabled false; callbacks get TransportDisconnectedException.
		/// </summary>
		internal void Disable() {
			Boolean disabled;
			lock( _lockObject ) {
				if( _enabled ) {
					_enabled = false;
					_monitorTimer.Change( -1, -1 );
					// Copied first because Signal removes callback requests from _requests during
					// the loop.
					var reqInfos = _requests.Values.ToList();
					foreach( var info in reqInfos ) {
						Signal( info, null, null );
					}

					_requestBufferVacancyEvent.Set();
					disabled = true;
				}
				else {
					disabled = false;
				}
			}

			if( disabled ) {
				lock( _lockObject ) {
					_lastMessageId = 0;
				}

				// Waited on outside the lock so that synchronous waiters can take it in
				// RemoveRequest; leftover replies are cleared only after they have all gone.
				_inactiveEvent.WaitOne();
				lock( _lockObject ) {
					_replies.Clear();
				}
			}
		}

		public void Dispose() {
			Dispose( true );
		}

		protected virtual void Dispose( Boolean disposing ) {
			if( !disposing ) {
				return;
			}

			_inactiveEvent?.Dispose();
			_monitorTimer?.Dispose();
			_requestBufferVacancyEvent?.Dispose();
		}

		internal void Enable() {
			_enabled = true;
		}

		internal void Initialize( Int32 requestTimeoutOverride ) {
			_timeoutOverride = requestTimeoutOverride;
		}

		/// <summary>
		/// With the default remoteErrorReport of true the message is written at both debug and
		/// error level.
		/// </summary>
		private void LogDiagnostic( String message, Exception exception = null, Boolean remoteErrorReport = true ) {
			_logger.LogDebug( message );
			if( remoteErrorReport ) {
				_logger.LogError( exception, message );
			}
		}

		/// <summary>
		/// Uses only the type and id, and restarts the matching request too, since updateMatch is
		/// true.
		/// </summary>
		internal void MessageReceiving( MessageType type, byte id ) {
			lock( _lockObject ) {
				AdjustReplyWaits( type, id, true );
			}
		}

		/// <summary>
		/// Events and unknown types use id 0, which SetMessageId never assigns. They therefore take
		/// the no-match branch and refresh only heartbeat requests.
		/// </summary>
		internal void MessageReceived( Message message ) {
			byte messageId;
			switch( message.Type ) {
				case MessageType.Event:
					messageId = 0;
					break;
				case MessageType.Request:
				case MessageType.Heartbeat:
					messageId = ( message as RequestBase ).MessageId;
					break;
				case MessageType.Reply:
					messageId = ( message as Reply ).MessageId;
					break;
				default:
					messageId = 0;
					break;
			}

			lock( _lockObject ) {
				AdjustReplyWaits( message.Type, messageId, true );
			}
		}

		/// <summary>
		/// Called when a second reply arrives for an id whose earlier reply was never collected;
		/// Signal then overwrites the earlier one.
		/// </summary>
		private void ProcessReplyConflict( Reply existingReply, Reply currentReply ) {
			var sb = new StringBuilder();

			sb.AppendLine( $"Reply with message ID {currentReply.MessageId} already exists." );
			sb.AppendLine( $"Replies {( existingReply.Equals( currentReply ) ? "ARE" : "ARE NOT" )} the same." );
			sb.AppendLine( "  Existing Reply:" );
			sb.AppendLine( $"    Length: {existingReply.ReplyData?.Length}" );
			sb.AppendLine( $"    Exception: {existingReply.Exception?.Message}" );
			sb.AppendLine( "  New Reply:" );
			sb.AppendLine( $"    Length: {currentReply.ReplyData?.Length}" );
			sb.AppendLine( $"    Exception: {currentReply.Exception?.Message}" );

			var errorMessage = sb.ToString();
			LogDiagnostic( errorMessage );
		}

		/// <summary>
		/// Unknown ids return at once, so a second call does nothing. Disposing the RequestInfo
		/// closes the event the caller supplied to AddRequest.
		/// </summary>
		internal void RemoveRequest( RequestBase request ) {
			lock( _lockObject ) {
				if( !_requests.TryGetValue( request.MessageId, out var info ) ) {
					return;
				}

				info.Dispose();
				_requests.Remove( request.MessageId );
				_requestBufferVacancyEvent.Set();
				if( _requests.Count == 0 ) {
					_inactiveEvent.Set();
				}
			}
		}

		/// <summary>
		/// Caller must hold the lock. Picks the next free id after _lastMessageId, skipping 0 and
		/// ids in use and wrapping from 255 to 1. The count check guarantees a free id, so the loop
		/// ends. Example: last 254, with 255 and 1 busy, it tries 255, then 1, then picks 2.
		/// </summary>
		private void SetMessageId( RequestBase request ) {
			if( _requests.Count >= Byte.MaxValue ) {
				throw new InvalidOperationException( "No MessageId available." );
			}

			byte id;
			if( _lastMessageId == byte.MaxValue ) {
				id = 1;
			}
			else {
				id = ( byte ) ( _lastMessageId + 1 );
			}

			while( _requests.ContainsKey( id ) ) {
				if( id == byte.MaxValue ) {
					id = 1;
				}
				else {
					++id;
				}
			}

			request.MessageId = id;
			_lastMessageId = id;
		}

		internal static void SetMessageId( Reply reply, RequestBase request ) {
			reply.MessageId = request.MessageId;
		}

		/// <summary>
		/// The synchronous path keeps the request registered until WaitForReply removes it, and any
		/// exception is dropped. The callback path removes the request immediately; RemoveRequest
		/// re-enters the lock, which Monitor allows.
		/// </summary>
		private void Signal( RequestInfo request, Reply reply, Exception exception ) {
			if( request.Callback == null ) {
				if( reply != null ) {
					if( _replies.TryGetValue( reply.MessageId, out var existingReply ) ) {
						ProcessReplyConflict( existingReply, reply );
					}

					_replies[ reply.MessageId ] = reply;
				}

				request.Event.Set();
			}
			else {
				if( !_enabled && exception == null ) {
					exception = new TransportDisconnectedException( _connection.Address );
				}

				ThreadPool.QueueUserWorkItem( i => request.Callback( reply, exception ) );
				RemoveRequest( request.Request );
			}
		}

		/// <summary>
		/// Stores the request's timeout and arms the timer for the soonest deadline among all
		/// monitored requests (Timeout != 0), clamped to 0 so overdue ones fire at once. Example:
		/// StartTick 1000, Timeout 5000, now 3000 gives a 3000 ms wait.
		/// </summary>
		internal void TimeoutReply( RequestBase request, Int32 timeout ) {
			lock( _lockObject ) {
				if( !_enabled ) {
					return;
				}

				if( !_requests.TryGetValue( request.MessageId, out var info ) ) {
					return;
				}

				info.Timeout = timeout;
				var tickCount = Environment.TickCount;
				var waits = _requests.Values.Where( i => i.Timeout != 0 ).Select( i => i.StartTick + i.Timeout - tickCount ).ToList();
				if( waits.Count > 0 ) {
					var minWait = Math.Max( waits.Min(), 0 );
					_monitorTimer.Change( minWait, -1 );
				}
			}
		}

		/// <summary>
		/// Signals each overdue monitored request with RequestTimeoutException and re-arms for the
		/// smallest remaining wait; with none left the timer stays off. The list is copied because
		/// Signal may remove entries.
		/// </summary>
		private void Timer_Callback( Object state ) {
			lock( _lockObject ) {
				if( !_enabled ) {
					return;
				}

				var requests = _requests.Values.Where( i => i.Timeout != 0 ).ToList();
				var minWait = Int32.MaxValue;
				var tickCount = Environment.TickCount;
				foreach( var info in requests ) {
					var wait = info.Timeout - ( tickCount - info.StartTick );
					if( wait <= 0 ) {
						Signal( info, null, new RequestTimeoutException( _connection.Address ) );
					}
					else if( wait < minWait ) {
						minWait = wait;
					}
				}

				if( minWait != Int32.MaxValue ) {
					_monitorTimer.Change( Math.Max( minWait, 0 ), -1 );
				}
			}
		}

		/// <summary>
		/// Blocks until the reply for a request registered by AddRequest arrives and returns it;
		/// the request is always removed on exit. Example of the override: timeout 2000 with
		/// override 10000 becomes 10000, and 30000 stays 30000. A caller's -1 also becomes 10000.
		/// </summary>
		internal Reply WaitForReply( RequestBase request, Int32 timeout ) {
			if( _timeoutOverride != 0 ) {
				if( _timeoutOverride == -1 || _timeoutOverride > timeout ) {
					timeout = _timeoutOverride;
				}
			}

			try {
				RequestInfo reqInfo;
				lock( _lockObject ) {
					if( !_enabled ) {
						throw new TransportDisconnectedException( _connection.Address );
					}

					// The Dictionary indexer throws KeyNotFoundException when the request was
					// never registered or was already removed.
					reqInfo = _requests[ request.MessageId ];
				}

				Reply reply;
				do {
					if( !_enabled ) {
						throw new TransportDisconnectedException( _connection.Address );
					}

					lock( _lockObject ) {
						if( _replies.TryGetValue( request.MessageId, out reply ) ) {
							// remove the reply from the dictionary
							_replies.Remove( request.MessageId );
							// continue jumps to the loop condition, which ends the loop now that
							// reply is non-null.
							continue;
						}
					}

					Int32 wait;
					if( timeout == -1 ) {
						wait = timeout;
					}
					else {
						// Measured from StartTick, so refreshes by AdjustReplyWaits extend the
						// wait. Example: timeout 5000, StartTick 1000, now 4000 gives a 2000 ms
						// wait.
						wait = timeout - ( Environment.TickCount - reqInfo.StartTick );
						if( wait <= 0 ) {
							throw new RequestTimeoutException( _connection.Address );
						}
					}

					try {
						reqInfo.Event.WaitOne( wait );
					}
					catch( ThreadAbortException ) {
						throw new RequestTimeoutException( _connection.Address );
					}
				}
				while( reply == null );

				return reply;
			}
			finally {
				RemoveRequest( request );
			}
		}

		/// <summary>
		/// OriginalTick is fixed at creation and orders requests for AdjustReplyWaits; StartTick is
		/// the refreshable timeout base; a Timeout of 0 leaves the request unmonitored by the
		/// timer.
		/// </summary>
		private class RequestInfo : IDisposable {
			private readonly Action< Reply, Exception > _callback;
			private readonly ManualResetEvent _event;
			private readonly Int32 _originalTick;
			private readonly RequestBase _request;

			internal Action< Reply, Exception > Callback => _callback;

			internal ManualResetEvent Event => _event;

			internal Int32 OriginalTick => _originalTick;

			internal RequestBase Request => _request;

			internal Int32 StartTick { get; set; }

			internal Int32 Timeout { get; set; }

			internal RequestInfo( RequestBase request, ManualResetEvent evt, Action< Reply, Exception > callback ) {
				_request = request;
				_event = evt;
				_callback = callback;
				_originalTick = Environment.TickCount;
				StartTick = _originalTick;
			}

			public void Dispose() {
				_event?.Close();
			}
		}
	}
}
