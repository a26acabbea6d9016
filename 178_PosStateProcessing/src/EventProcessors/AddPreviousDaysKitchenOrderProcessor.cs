/*
 * Restores kitchen orders persisted from a previous day into the current state's kitchen queue
 * states. Process returns at once if the event carries no orders. Otherwise it reads the active
 * queue ids once and walks each order: it checks the queue filter, looks up the queue and its
 * state, and inserts the order by its id. Validate does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Utility;

namespace Pos.State.Processing.EventProcessors
{
	/// <summary>
	/// Processor responsible for Adding any previous days kitchen orders 
	/// This is used only for KitchenDisplay Systems
	/// </summary>
	public class AddPreviousDaysKitchenOrderProcessor : EventProcessor
	{
		private readonly ILogger<AddPreviousDaysKitchenOrderProcessor> _logger;
		private readonly IState _state;
		private readonly ILocationSettings _locationSettings;
		private readonly AddPreviousDaysKitchenOrdersEvent _stateEvent;

		/// <summary>
		/// Initialize a new instance of AddPreviousDaysKitchenOrderProcessor class
		/// </summary>
		public AddPreviousDaysKitchenOrderProcessor(AddPreviousDaysKitchenOrdersEvent stateEvent, IState state,
			ILocationSettings locationSettings,
			ILoggerFactory loggerFactory)
		{
			if (loggerFactory == null)
				throw new ArgumentNullException(nameof(loggerFactory));
			_state = state ?? throw new ArgumentNullException(nameof(state));
			_locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
			_logger = loggerFactory.CreateLogger<AddPreviousDaysKitchenOrderProcessor>();
			_stateEvent = stateEvent ?? throw new ArgumentNullException(nameof(stateEvent));
		}

		/// <summary>
		/// Adds the persisted kitchen orders to the states of their active kitchen queues
		/// </summary>
		protected override void Process()
		{
			if (_stateEvent.PersistedKitchenOrders == null || _stateEvent.PersistedKitchenOrders.Count == 0)
				return;


			// Computed once before the loop, because every order is checked against the same set.
			var activeKitchenQueues = ActiveKitchenFilter.GetActiveKitchenQueueIds(_state, _locationSettings);

			foreach (var kitchenOrder in _stateEvent.PersistedKitchenOrders.Select(x => x.KitchenOrder))
			{
				// The active-queue filter applies only from state version 49.0001. On older
				// states, orders for inactive queues still get through this check.
				if (_state.CurrentStateVersion >= 49.0001m && activeKitchenQueues.Contains(kitchenOrder.KitchenQueueId) == false)
					continue;

				var kitchenQueueId = kitchenOrder.KitchenQueueId;
				var kitchenQueue = _state.KitchenQueues.GetById(kitchenQueueId);

				// A missing queue or queue state is logged and that order is skipped, so one bad
				// order doesn't stop the rest from loading.
				if (kitchenQueue == null)
				{
					_logger.LogError($"{nameof(AddPreviousDaysKitchenOrderProcessor)}: KitchenQueue was not found");
					continue;
				}

				var kitchenQueueState = _state.GetKitchenQueueState(kitchenQueueId);
				if (kitchenQueueState == null)
				{
					_logger.LogError($"{nameof(AddPreviousDaysKitchenOrderProcessor)}: KitchenQueueState was not found");
					continue;
				}
				// An order whose id is already in the queue state is skipped without logging.
				// Replaying the same event therefore leaves the state unchanged.
				if (kitchenQueueState.KitchenOrders.ContainsKey(kitchenOrder.Id))
					continue;
				if (kitchenQueueState.KitchenOrders.TryAdd(kitchenOrder.Id, kitchenOrder) == false)
				{
					_logger.LogError($"{nameof(AddPreviousDaysKitchenOrderProcessor)}: Failed to add kitchen order {kitchenOrder.Id}");
				}
			}
		}

		protected override void Validate()
		{
		}
	}
}
