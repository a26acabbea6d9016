/*
 * Restores a register order persisted from a previous day into the current state and links it to a
 * party, lane and table. Execute opens a logging scope and stamps the order's id onto its child
 * collections before base.Execute runs, so any later step sees consistent OrderId values. Process
 * adds the order only when its id isn't already in state. It then registers the party, updates the
 * lane's numbering and parties for lane orders, and seats the party's table when it has one.
 */
using Syrator.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Partying;
using Pos.State.Validation.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pos.State.Processing.EventProcessors
{
	public class AddPreviousDaysRegisterOrderProcessor : EventProcessor
	{
		private readonly ILogger<AddPreviousDaysRegisterOrderProcessor> _logger;
		private readonly ILoggerFactory _loggerFactory;
		private readonly IState _state;
		private readonly IOperationValidatorFactory _operationValidatorFactory;
		private readonly AddPreviousDaysRegisterOrderEvent _stateEvent;

		/// <summary>
		/// Initialize a new instance of <see cref="AddPreviousDaysRegisterOrderProcessor"/> class
		/// </summary>
		public AddPreviousDaysRegisterOrderProcessor(AddPreviousDaysRegisterOrderEvent stateEvent, IState state,
			IOperationValidatorFactory operationValidatorFactory, ILoggerFactory loggerFactory)
		{
			_loggerFactory = loggerFactory;
			_logger = loggerFactory.CreateLogger<AddPreviousDaysRegisterOrderProcessor>();

			_stateEvent = stateEvent;
			_state = state;
			_operationValidatorFactory = operationValidatorFactory;
		}

		public override void Execute()
		{
			using (_logger.BeginScope("Executing {EventName} for order Id {OrderId}", nameof(AddPreviousDaysRegisterOrderEvent), _stateEvent.OrderId))
			{
				// Runs before base.Execute, so Validate and Process both see child items already
				// stamped with the order's id.
				UpdateOrderIdOnAllProperties(_stateEvent.PersistedRegisterOrder.PersistedOrder);
				base.Execute();
			}
		}

		protected override void Process()
		{
			if (_stateEvent != null && _state != null)
			{
				var order = _stateEvent.PersistedRegisterOrder.PersistedOrder;
				var party = _stateEvent.Party;

				// A missing party or one with id 0 is invalid. The fallback is built from the
				// order's own fields and is seated and open.
				if (party == null || party.Id == 0)
				{
					party = new Party()
					{
						Id = order.PartyId,
						LaneId = order.LaneId,
						LaneNumber = order.Number,
						OwnerEmployeeId = order.OwnerId,
						Name = order.Name,
						State = PartyState.Default,
						Status = PartyStatus.Seated,
						Closed = false
					};
					_logger.LogError("Invalid party for persisted order, created new party as fallback. \n{@Party}", party);
				}

				// This check comes before the party is registered, so a duplicate order leaves
				// parties, lanes and tables untouched.
				if (_state.Orders.ContainsKey(order.Id))
				{
					_logger.LogError("Persisted order is already in state, ignoring order");
					return;
				}

				// The returned party may be one already in state. The order's PartyId is reset to
				// that party's id so the two agree.
				party = _state.Parties.AddOrRetrievePersistedParty(party, order.Id);

				order.PartyId = party.Id;
				party.AddOrder(order);
				_state.Orders.Add(order);

				if (order.IsLaneOrder)
				{
					UpdateLaneState(order, party);
				}

				if (party.TableId != 0)
				{
					UpdateTableState(party);
				}
			}
		}

		private void UpdateLaneState(Order order, Party party)
		{
			if (order == null || party == null)
			{
				_logger.LogError("Unable to update lane state, party or order is NULL");
				return;
			}

			var laneState = _state.GetLaneState(order.LaneId);
			if (laneState == null)
			{
				_logger.LogError("Unable to find lane Id {LaneId}", order.LaneId);
				return;
			}
			// Set before the duplicate-party check, so it runs even when the party is already on
			// the lane; e.g. restoring order 41 makes the next number 42.
			laneState.SetNextOrderNumber(order.Number + 1);
			if (laneState.Parties.ContainsKey(party.Id))
			{
				_logger.LogInformation("Party {PartyId} already added for lane Id {LaneId}", party.Id, order.LaneId);
				return;
			}
			laneState.AddParty(party);
		}

		private void UpdateOrderIdOnAllProperties(Order order)
		{
			if (order.Entries.Count > 0)
			{
				UpdateOrderId(order.Entries.ToList(), order.Id);

				// A null Items gives an empty list. Only first-level modifiers are gathered here;
				// nested ones are reached by the traversal in UpdateModifierOrderIds.
				var orderItemModifiers = order.Entries.Items?.SelectMany(i => i.Modifiers).ToList() ?? new List<OrderItemModifier>();
				UpdateModifierOrderIds(order, orderItemModifiers);
			}

			if (order.Donations.Count > 0)
				UpdateOrderId(order.Donations, order.Id);
			if (order.Promotions.Count > 0)
				UpdateOrderId(order.Promotions, order.Id);
			if (order.Surcharges.Count > 0)
				UpdateOrderId(order.Surcharges, order.Id);
			if (order.Discounts.Count > 0)
				UpdateOrderId(order.Discounts, order.Id);
		}

		private void UpdateTableState(Party party)
		{
			if (party == null)
			{
				_logger.LogError("Unable to update table state, party is NULL");
				return;
			}

			var table = _state.GetTableState(party.TableId);
			if (table == null)
			{
				_logger.LogError("Unable to find table Id {TableId}", party.TableId);
				return;
			}

			table.PartyId = party.Id;
			table.Status = Pos.TableStatus.Seated;
		}

		private void UpdateModifierOrderIds(Order order, List<OrderItemModifier> orderItemModifiers)
		{
			// Walks each modifier's Modifiers recursively, so nested modifiers at every depth get
			// the order id.
			var modifiers = CollectionHelper.Traverse(orderItemModifiers, i => i.Modifiers);

			UpdateOrderId(modifiers.ToList(), order.Id);
		}

		private void UpdateOrderId<T>(List<T> items, long orderId)
		{
			if (!items.IsNullOrEmpty())
			{
				foreach (var item in items)
				{
					// Set by reflection, so only item types with a writable long OrderId property
					// are updated. Other types are skipped silently.
					PropertyInfo property = item.GetType().GetProperty("OrderId");
					if (property != null && property.CanWrite && property.PropertyType == typeof(Int64))
						property.SetValue(item, orderId);
				}
			}
		}

		protected override void Validate()
		{
			_operationValidatorFactory.CreatePreviousDaysRegisterOrderValidator(_stateEvent.PersistedRegisterOrder, _loggerFactory).Execute();
		}
	}
}
