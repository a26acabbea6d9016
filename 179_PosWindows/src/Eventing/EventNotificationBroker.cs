using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State.Events;

namespace Pos.Windows.Eventing
{
	/// <summary>
	///     Allows for notify functions to be registered for on a specific event.
	/// </summary>
	public static class EventNotificationBroker
	{
		/// <summary>
		///     Process a specific event and fire that event to any registered subscribers.
		/// </summary>
		/// <param name="theEvent">The event to process and fire.</param>
		public static void ProcessEvent(EventBase theEvent)
		{
			// Subscribers run synchronously in registration order; an exception from one stops the
			// rest.
			if (!_eventRegistrations.ContainsKey(theEvent.Type)) return;

			var registration = _eventRegistrations.Where(kv => kv.Key == theEvent.Type).FirstOrDefault();
			foreach (var action in registration.Value)
			{
				action(theEvent);
			}
		}

		/// <summary>
		///     Register a notification function for a specific event.
		/// </summary>
		/// <param name="eventType">The event to register for.</param>
		/// <param name="notifyFunc">The function to be called when the event is occured.</param>
		public static void RegisterEventNotification(Event eventType, Action<EventBase> notifyFunc)
		{
			List<Action<EventBase>> actionList;
			// A list is created on first registration for a type; the same function registered
			// twice is called twice.
			if (!_eventRegistrations.TryGetValue(eventType, out actionList))
			{
				actionList = new List<Action<EventBase>>();
				_eventRegistrations.Add(eventType, actionList);
			}

			actionList.Add(notifyFunc);
		}

		/// <summary>
		///     Un-Register a specific notification function from the existing list of registrations.
		/// </summary>
		/// <param name="eventType">The event to un-register for.</param>
		/// <param name="notifyFunc">The function to be un-registered.</param>
		public static void UnregisterEventNotification(Event eventType, Action<EventBase> notifyFunc)
		{
			List<Action<EventBase>> actionList;
			if (!_eventRegistrations.TryGetValue(eventType, out actionList)) return;

			// Removes only the first matching delegate; the emptied list stays in the dictionary.
			actionList.Remove(notifyFunc);
		}

		// key is event type, value is list of actions
		private static Dictionary<Event, List<Action<EventBase>>> _eventRegistrations =
			new Dictionary<Event, List<Action<EventBase>>>();
	}
}
