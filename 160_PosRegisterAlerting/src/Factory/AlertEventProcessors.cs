/*
 * Maps each POS event type to the processor classes that handle it, holding Type objects rather
 * than processor instances. Every IDictionary member forwards to the private dictionary, so
 * lookups, enumeration and changes behave as in a plain Dictionary. Any change made through Add,
 * Remove, Clear or the indexer alters the routing seen by every user of the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Pos.Register.Alerting.EventProcessors;
using Pos.State.Events;

namespace Pos.Register.Alerting.Factory
{
	internal class AlertEventProcessors : IDictionary<Event, List<Type>>
	{
		/// <summary>
		/// An event with no entry here raises no alerts. CashDrawerPaidInOutDone runs two processors,
		/// so one event can yield notifications of both types. OrderDepositReversed has a branch in
		/// CashInDrawerProcessor but no entry here, so that processor never receives it through
		/// this map.
		/// </summary>
		private Dictionary<Event, List<Type>> _eventToProcessorMapper = new Dictionary<Event, List<Type>>
		{
			{ Event.CashDrawerAssigned, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.CashDrawerPaidInOutDone, new List<Type>{typeof(CashInDrawerProcessor), typeof(PaidInOutProcessor) } },
			{ Event.CustomerAssigned, new List<Type>{typeof(CustomerAssignedProcessor)} },
			{ Event.DiscountApplied, new List<Type>{typeof(DiscountAmountProcessor)} },
			{ Event.OrderDepositAdded, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.PaymentApplied, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.PaymentsRemoved, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.PaymentAdjusted, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.SkimCash, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.CashDrawerMadePublic, new List<Type>{typeof(CashInDrawerProcessor)} },
			{ Event.ClockedOut, new List<Type>{typeof(AutoClockoutProcessor)} },
			{ Event.PromotionApplied, new List<Type>{ typeof(PromotionAmountProcessor)} },
			{ Event.ItemsVoided, new List<Type>{typeof(VoidAmountProcessor)} }
		};

		public List<Type> this[Event key]
		{
			// Throws KeyNotFoundException for an event with no entry; TryGetValue and ContainsKey
			// let callers treat such events as raising no alerts.
			get => _eventToProcessorMapper[key];
			// Setting an unmapped event adds it, and setting a mapped one replaces its whole
			// processor list.
			set => _eventToProcessorMapper[key] = value;
		}

		public ICollection<Event> Keys => _eventToProcessorMapper.Keys;

		public ICollection<List<Type>> Values => _eventToProcessorMapper.Values;

		/// <summary>
		/// Counts mapped events, not processor types, so CashDrawerPaidInOutDone counts once.
		/// </summary>
		public int Count => _eventToProcessorMapper?.Count ?? 0;

		/// <summary>
		/// Reports the inner Dictionary's value, which is false, so the mutating members below
		/// succeed.
		/// </summary>
		public bool IsReadOnly => ((ICollection<KeyValuePair<Event, List<Type>>>)_eventToProcessorMapper).IsReadOnly;

		public void Add(Event key, List<Type> value)
		{
			// Throws ArgumentException if the event already has an entry; use the indexer to
			// replace a list.
			_eventToProcessorMapper.Add(key, value);
		}

		public void Add(KeyValuePair<Event, List<Type>> item)
		{
			((ICollection<KeyValuePair<Event, List<Type>>>)_eventToProcessorMapper).Add(item);
		}

		public void Clear()
		{
			_eventToProcessorMapper.Clear();
		}

		public bool Contains(KeyValuePair<Event, List<Type>> item)
		{
			// Matches on the key and on the same List<Type> instance, since lists compare by
			// reference, so an equal but separate list is not found.
			return _eventToProcessorMapper.Contains(item);
		}

		public bool ContainsKey(Event key)
		{
			return _eventToProcessorMapper.ContainsKey(key);
		}

		public bool TryGetValue(Event key, out List<Type> value)
		{
			return _eventToProcessorMapper.TryGetValue(key, out value);
		}

		public void CopyTo(KeyValuePair<Event, List<Type>>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<Event, List<Type>>>)_eventToProcessorMapper).CopyTo(array, arrayIndex);
		}

		public bool Remove(Event key)
		{
			return _eventToProcessorMapper.Remove(key);
		}

		public bool Remove(KeyValuePair<Event, List<Type>> item)
		{
			// Removes the entry only when its value is the same list instance as the one given.
			return ((ICollection<KeyValuePair<Event, List<Type>>>)_eventToProcessorMapper).Remove(item);
		}

		public IEnumerator<KeyValuePair<Event, List<Type>>> GetEnumerator()
		{
			return _eventToProcessorMapper.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _eventToProcessorMapper.GetEnumerator();
		}
	}
}
