/*
 * Puts incoming server events in order by per-source sequence number before handing them to the
 * event processor. In the Process state an event matching the expected next sequence, or carrying
 * sequence 0, runs at once and then queued followers are drained; older ones are dropped as
 * duplicates, and newer ones are queued while a one-shot timer is armed. When the timer fires, the
 * missing range is fetched from the server over this controller's connection and the queue is
 * drained again. The Queue state holds events unprocessed, and any other state clears them.
 * Receive calls, state changes and the timer callback all share one lock.
 */
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos;
using Pos.Clients;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.SignalR.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Pos.Windows.Eventing
{
	/// <summary>
	/// Represents the <see cref="EventController"/> that handles event interactions between the client and server.
	/// </summary>
	public class EventController : IEventReceiver, IDisposable
	{
		#region Private Fields

		/// <summary>
		/// Milliseconds to wait for a missing event before fetching it; DisplayStateEvent waits 0
		/// instead.
		/// </summary>
		private const int WaitTimeout = 5000;

		private readonly PosWindowsClientConnection _connection;

		private readonly Lazy<ClientInterface> _clientInterface = new Lazy<ClientInterface>(() => PosWindowsClient.ClientInterface);
		private readonly object _lockObject = new object();

		/// <summary>
		/// Resolved from the shared service provider on first access rather than at construction.
		/// </summary>
		private readonly Lazy<IEventProcessor> _eventProcessor = new Lazy<IEventProcessor>(() =>
		{
			return Syrator.Services.ServiceProvider.Instance.ResolveInstance<IEventProcessor>(true);
		});

		/// <summary>
		/// Ordered by Sequence ascending, so index 0 holds the lowest queued sequence; the comparer
		/// ignores Source, so entries from different sources interleave.
		/// </summary>
		private readonly SortedList<JournalEntry> _queue =
			new SortedList<JournalEntry>((i, j) => (i.Event.Sequence.CompareTo(j.Event.Sequence)));

		/// <summary>
		/// Changed only through SetEventState, under _lockObject.
		/// </summary>
		private EventState _state;
		/// <summary>
		/// True while the timer is armed; it keeps a second gap from restarting a countdown already
		/// running.
		/// </summary>
		private bool _waiting;
		private readonly Timer _waitTimer;
		private ILogger<EventController> _logger;
		private ISignalRLogManager _logManager;

		#endregion

		#region Private Properties

		private IEventProcessor EventProcessor => _eventProcessor.Value;

		#endregion

		#region Public Properties

		/// <summary>
		/// Indicates whether or not Primary terminal is connected to SignalR
		/// </summary>
		public bool PrimaryConnectedToHub { set; get; }

		/// <summary>
		/// Indicates whether the Receipt Printer is connected to SignalR.
		/// Should not be processing events if it is false.
		/// </summary>
		public bool IsConnectedToHub { get; set; }

		#endregion Public Properties

		#region Constructors

		public EventController(PosWindowsClientConnection connection, ILogger<EventController> logger)
		{
			this._connection = connection;
			// This constructor leaves the timer idle until ActivateWaitTimer gives it a due time.
			this._waitTimer = new Timer(Timer_Callback);
			this._logger = logger;
			// May stay null, so every use goes through the null-conditional operator.
			this._logManager = PosApp.ServiceProvider?.GetService(typeof(ISignalRLogManager)) as ISignalRLogManager;
		}

		#endregion

		#region Public Methods

		public void Receive(EventBase eventBase)
		{
			var posWindowsClient = PosWindowsClient.Instance;
			var terminalType = posWindowsClient.TerminalType;
			var enableSignalRProcessMessage = PosWindowsClient.ClientInterface.EnableSignalRProcessMessage;

			// The terms short-circuit left to right, so the serialization round trip runs only on
			// an Ereceipt terminal with the setting on, before the two hub flags are checked.
			if (terminalType == TerminalType.Ereceipt &&
				enableSignalRProcessMessage &&
				CheckEventSerializedCorrectly(eventBase) &&
				IsConnectedToHub &&
				PrimaryConnectedToHub)
			{
				//if SignalR Hub is enabled, and we are connected and we already received the event, skip processing it here.
				return;
			}

			_logger.LogDebug($"Received event {eventBase.ToString(false)}.");

			// Wrap up in journal entry so that we capture all the relevant data that is needed for processing.
			var journalEntry = JournalEntry.WrapEvent(eventBase, JournalEntryStatus.Processed);

			lock (_lockObject)
			{
				// In any other state, such as Ignore after a successful end of day, the event is
				// dropped.
				if (_state == EventState.Process)
				{
					ProcessOrQueue(journalEntry);
				}
				else
				{
					if (_state == EventState.Queue)
					{
						_queue.Add(journalEntry);
					}
				}
			}
		}

		/// <summary>
		/// Same handling as Receive, but without the Ereceipt hub check.
		/// </summary>
		public void ReceiveViaSignalR(EventBase eventBase)
		{
			_logger.LogDebug($"Received event {eventBase.ToString(false)}.");

			// Wrap up in journal entry so that we capture all the relevant data that is needed for processing.
			var journalEntry = JournalEntry.WrapEvent(eventBase, JournalEntryStatus.Processed);

			lock (_lockObject)
			{
				if (_state == EventState.Process)
				{
					ProcessOrQueue(journalEntry);
				}
				else
				{
					if (_state == EventState.Queue)
					{
						_queue.Add(journalEntry);
					}
				}
			}
		}

		/// <summary>
		/// Pauses event processing and queues any incoming events.
		/// </summary>
		public void PauseEventProcessing()
		{
			SetEventState(EventState.Queue);
		}

		/// <summary>
		/// Resumes normal event processing.
		/// </summary>
		public void ResumeEventProcessing()
		{
			SetEventState(EventState.Process);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Arming has no effect while already waiting, so later gaps don't push back the pending
		/// fetch; disarming has no effect when idle.
		/// </summary>
		private void ActivateWaitTimer(bool activate, int waitTimeout)
		{
			if (activate)
			{
				if (!_waiting)
				{
					_logger.LogInformation("Waiting for out of sequence event to arrive.");
					_waitTimer.Change(waitTimeout, Timeout.Infinite);
					_waiting = true;
				}
			}
			else if (_waiting)
			{
				_waitTimer.Change(Timeout.Infinite, Timeout.Infinite);
				_waiting = false;
			}
		}

		/// <summary>
		/// Round-trips the event through Json.NET with full type names and compares the two JSON
		/// strings; a mismatch is turned into an exception so both failure paths log critically and
		/// return false.
		/// </summary>
		private bool CheckEventSerializedCorrectly(EventBase eventBase)
		{
			try
			{
				var settings = new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.All
				};

				var json = JsonConvert.SerializeObject(eventBase, settings);
				var reseralized = JsonConvert.SerializeObject(
					JsonConvert.DeserializeObject(json, settings), settings);

				if(json == reseralized)
				{
					return true;
				}

				_logManager?.LogDebug($"SignalRHub serialized event: {json}", LogTypes.ReceivingEvent);
				_logManager?.LogDebug($"SignalRHub reserialized event: {reseralized}", LogTypes.ReceivingEvent);

				throw new Exception($"'{eventBase.GetType()}' was not serialized successfully.");
			}
			catch (Exception e)
			{
				_logManager?.LogCritical(e, $"Error serializing event if broadcasted via SignalRHub; falling back to legacy connection: {e}",
					LogTypes.ReceivingEvent);

				return false;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_waitTimer?.Dispose();
			}
		}

		/// <summary>
		/// For example, DisplayStateEvent yields 0, so the timer fires almost at once; every other
		/// type waits 5000 ms.
		/// </summary>
		private int GetWaitTimeout(Event eventId)
		{
			if (eventId == Event.DisplayStateEvent)
			{
				return 0;
			}

			return WaitTimeout;
		}

		private void HandleError(ProcessEventResult result)
		{
			var msg = $"Received Event ID {result.EventId} " + $"when expecting Event ID {result.ExpectedEventId}.";
			_logger.LogCritical(msg);
		}

		/// <summary>
		/// Points the static ClientInterface override at this controller's connection for one call
		/// and restores the previous value even if the handler throws; other callers of
		/// ClientInterface see the override meanwhile.
		/// </summary>
		private T MakeRequest<T>(Func<T> handler)
		{
			var original = ClientInterface.ConnectionOverride;
			ClientInterface.ConnectionOverride = _connection;

			try
			{
				return handler();
			}
			finally
			{
				ClientInterface.ConnectionOverride = original;
			}
		}

		/// <summary>
		/// A processed EodCompleted whose Succeeded flag is set moves to Ignore, which clears the
		/// queue and makes Receive drop later events.
		/// </summary>
		private bool Process(EventBase eventBase, JournalEntryStatus journalEntryStatus)
		{
			var retVal = EventProcessor.ProcessEvent(eventBase, EventProcessOptions.None, journalEntryStatus, "EventController Process Event", ClientSynchronizationTaskFailureReasons.EventProcessingFailure);
			if (retVal && eventBase.Type == Event.EodCompleted)
			{
				EODCompleteEvent eodCompleteEvent = (EODCompleteEvent) eventBase;
				if (eodCompleteEvent.Succeeded)
				{
					SetEventState(EventState.Ignore);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Example with next sequence 10: sequence 10 runs now, 8 is logged and dropped, 12 is
		/// queued and the timer armed.
		/// </summary>
		private void ProcessOrQueue(JournalEntry journalEntry)
		{
			var eventBase = journalEntry.Event;
			var nextSequence = _clientInterface.Value.GetSourceNextSequence(eventBase.Source);

			if ((eventBase.Sequence == 0) || (eventBase.Sequence == nextSequence))
			{
				ActivateWaitTimer(false, 0);
				// The queue is drained only after success; on failure queued entries stay for a
				// later drain.
				if (Process(eventBase, journalEntry.Status))
				{
					ProcessQueue(false);
				}
			}
			else if (eventBase.Sequence < nextSequence)
			{
				var msg = $"Ignoring duplicate event {eventBase.ToString(false)}.";
				_logger.LogCritical(msg);
			}
			else
			{
				_queue.Add(journalEntry);
				ActivateWaitTimer(true, GetWaitTimeout(eventBase.Type));
			}
		}

		/// <summary>
		/// Walks from the lowest sequence; a processed or stale entry is removed without advancing
		/// i, so the next one shifts into slot i. Example with queue 11, 12, 14 and next 11,
		/// assuming each processed event advances the next sequence: 11 and 12 run, 14 exceeds 13,
		/// the timer is armed and the loop stops. A true duplicatesValid drops stale entries
		/// without logging.
		/// </summary>
		private void ProcessQueue(bool duplicatesValid)
		{
			var i = 0;

			while (i < _queue.Count)
			{
				var journalEntry = _queue[i];
				var eventBase = journalEntry.Event;
				var nextSequence = _clientInterface.Value.GetSourceNextSequence(eventBase.Source);

				if ((eventBase.Sequence == 0) || (eventBase.Sequence == nextSequence))
				{
					_queue.RemoveAt(i);

					if (!Process(eventBase, journalEntry.Status))
					{
						// A failed event empties the queue, which also ends the loop because Count
						// becomes 0.
						_queue.Clear();
					}
				}
				else if (eventBase.Sequence < nextSequence)
				{
					_queue.RemoveAt(i);

					if (!duplicatesValid)
					{
						var msg = $"Ignoring duplicate event {eventBase.ToString(false)}.";
						_logger.LogCritical(msg);
					}
				}
				else
				{
					// There's still events to be processed in the queue with higher sequence numbers.
					var msg =
						$"Current event sequence ({eventBase.Sequence}) does not match expected " +
						$"sequence ({nextSequence}). Activating wait timer. Current queue size: {_queue.Count}.";
					_logger.LogDebug(msg);
					ActivateWaitTimer(true, GetWaitTimeout(eventBase.Type));
					break;
				}
			}
		}

		/// <summary>
		/// Reentrant under the lock, so Process can call it from inside a drain. Entering Process
		/// drains the queue with duplicates dropped silently; entering any other state disarms the
		/// timer and discards queued events.
		/// </summary>
		internal void SetEventState(EventState newState)
		{
			lock (_lockObject)
			{
				if (_state != newState)
				{
					_state = newState;

					if (_state == EventState.Process)
					{
						// Process the queue.
						ProcessQueue(true);
					}
					else
					{
						// Clear the queue and all related data.
						ActivateWaitTimer(false, 0);
						_queue.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread and takes the shared lock so it can't interleave with
		/// Receive or SetEventState.
		/// </summary>
		private void Timer_Callback(object state)
		{
			EventBase evt;
			StateSourceSequenceCounts differences;

			lock (_lockObject)
			{
				if (_queue.Count > 0)
				{
					var journalEntry = _queue[0];
					evt = journalEntry.Event;
					var nextSequence = _clientInterface.Value.GetSourceNextSequence(evt.Source);

					// We know the current event in the queue is ahead of the next sequence, retrieve the missing ones...
					if (evt.Sequence > nextSequence)
					{
						// For example, with head sequence 15 and next 12, three entries are
						// requested starting at 12.
						var numMissing = evt.Sequence - nextSequence;
						var msg = $"Retrieving {numMissing} missing events from server for source {evt.Source}, starting with {nextSequence}.";
						_logger.LogInformation(msg);

						IList<JournalEntry> results;
						try
						{
							var counts = new StateSourceSequenceCount(evt.Source, nextSequence, numMissing);
							differences = new StateSourceSequenceCounts();
							differences.Add(counts);
							// Requested for the head event's business date, over this controller's
							// own connection via MakeRequest.
							results = MakeRequest(() => _clientInterface.Value.GetJournalEntries(evt.BusinessDate, differences));
						}
						catch (TransportDisconnectedException)
						{
							_logger.LogDebug("Connection disconnected while retrieving missing events.");
							// On failure the timer is disarmed before returning, so later gaps can
							// arm it again.
							ActivateWaitTimer(false, 0);
							return;
						}
						catch (Exception e)
						{
							msg = $"Unhandled exception retrieving journal entries by event controller.";
							_logger.LogCritical(e, msg);
							ActivateWaitTimer(false, 0);
							return;
						}
						// We retrieved the expected entries, process them...
						if (results.Count == numMissing)
						{
							foreach (var journalEntryResult in results)
							{
								_queue.Add(journalEntryResult);

							}
							var msgDebug = $"Retrieved {numMissing} entries and attempting to process. " +
										   $"Should start from sequence {nextSequence}. Current queue size: {_queue.Count}";
							_logger.LogDebug(msgDebug);
							ProcessQueue(false);
						}
						else
						{
							msg = $"Expecting {numMissing} events back from server starting at {nextSequence}, but received {results.Count}.";
							_logger.LogCritical(msg);
						}
					}
				}
				// Reached on every path that doesn't return early, including an empty queue, so
				// _waiting is cleared after each firing.
				ActivateWaitTimer(false, 0);
			}
		}

		#endregion
	}
}
