/*
 * Forms a combo on an order from a ComboMadeEvent. Process adds a copy of the event's composite
 * item under a fresh id, then turns each component into a child of it. A component with an id
 * above 0 is taken from the order; any other is added as a new item with fresh ids for it and its
 * modifiers. Kitchen queues, quantities sold, the auto number and the order totals are then
 * updated. Several steps apply only in specific state version ranges.
 */
using System;
using System.Collections.Generic;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
	/// <summary>
	/// Event processor relative to an order 'make combo' event.
	/// </summary>
	internal class ComboMadeEventProcessor : EventProcessor
	{
		#region Private Members

		private readonly List<OrderItem> _componentItems;
		private readonly OrderItem _compositeItem;
		private readonly int _employeeId;
		private readonly ComboMadeEvent _theEvent;
		private readonly long _orderId;
		private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
		private readonly DateTime _time;

		/// <summary>
		/// Processes a ComboMadeEvent.
		/// </summary>
		public ComboMadeEventProcessor(ComboMadeEvent theEvent, List<OrderItem> componentItems, IState state, ILocationSettings settings, StateProcessor stateProcessor)
		{
			// componentItems is checked as not null or empty and the composite item as not null;
			// settings is stored without a check.
			Guard.ArgumentNotNullOrEmpty(componentItems, nameof(componentItems));
			_theEvent = theEvent;
			_terminalId = theEvent.TerminalId;
			_employeeId = theEvent.EmployeeId;
			_orderId = theEvent.OrderId;
			_time = theEvent.Created;
			_compositeItem = Guard.ArgumentNotNull(theEvent.CompositeItem, nameof(theEvent.CompositeItem));
			_componentItems = componentItems;
            _state = Guard.ArgumentNotNull(state, nameof(state));
			_settings = settings;
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
		}

		#endregion

		#region Overrides of EventProcessor

		protected override void Process()
		{
			Order order = _state.Orders.GetById(_orderId);

			// Renumbers a modifier tree depth-first from order.NextUniqueId. For example, a
			// component with id 10 and NextUniqueId 11 gives modifier A id 11, A's child id 12
			// with parent 11, then modifier B id 13 with parent 10.
			void SetIds(int parentEntryId, OrderItemModifiers orderItemModifiers)
			{
				if (orderItemModifiers.IsNullOrEmpty())
				{
					return;
				}

				foreach (OrderItemModifier childItem in orderItemModifiers)
				{
					childItem.Id = order.NextUniqueId++;
					childItem.ParentEntryId = parentEntryId;
					SetIds(childItem.Id, childItem.Modifiers);
				}
			}

			// Works on a Clone of the event's composite, so the new entry gets its own id and
			// order time.
			OrderItem compositeItem = _compositeItem.Clone();
			compositeItem.Id = order.NextUniqueId++;
			compositeItem.OrderTime = _time;
			order.Entries.AddItem(compositeItem);
			_state.GetItemState(compositeItem.ItemId).QuantitySold++;

			// Convert the component items and add them to the order.
			foreach (OrderItem item in _componentItems)
			{
				// An id above 0 marks a component already on the order; 0 or less means a new item
				// carried in the event.
				bool existingItem = item.Id > 0;
				// From 35.007, a component already sent is first taken off the kitchen queues.
				if (_state.CurrentStateVersion >= 35.0070m && item.Sent)
				{
				    _stateProcessor.RemoveItemFromKitchenQueues(order, item);
				}

				OrderItem componentItem;

				if (existingItem)
				{
					// An existing component keeps its order entry; only its CompositeComponentId
					// is copied from the event's item.
					componentItem = order.GetOrderItemById(item.Id, _state.CurrentStateVersion);
					componentItem.CompositeComponentId = item.CompositeComponentId;
				}
				else
				{
					componentItem = item.Clone();
				}

				componentItem.CompositeOrderItemId = compositeItem.Id; // Relate component to the composite.
				// Prices are set after the link to the composite, for both existing and new
				// components.
				ItemComboHelper.SetOrderItemPrices(compositeItem, componentItem, _time, _settings, _state.CurrentStateVersion);

				// Add newly created and update existing components
				if (existingItem)
				{
					// In 31.991–32.00 and from 32.04, an existing component is re-queued so the
					// kitchen sees it under the combo.
					if ((_state.CurrentStateVersion >= 31.9910m && _state.CurrentStateVersion < 32.00m) || _state.CurrentStateVersion >= 32.04m)
					{
					    _stateProcessor.RemoveItemFromKitchenQueues(order, componentItem);
					    _stateProcessor.AddItemToKitchenQueue(_theEvent, _time, order, componentItem);
					}
				}
				else
				{
					componentItem.Id = order.NextUniqueId++;
					componentItem.OrderTime = _time;

					// In these version windows the whole modifier tree is renumbered. For example,
					// 36.02 falls outside them and takes the ≥35.009 branch, which only re-parents
					// top-level modifiers.
					if ((_state.CurrentStateVersion >= 35.0400m && _state.CurrentStateVersion < 36.0010m) ||
						(_state.CurrentStateVersion >= 36.0560m && _state.CurrentStateVersion < 37.0000m) ||
                        (_state.CurrentStateVersion >= 37.0150m && _state.CurrentStateVersion < 38.0000m) ||
                        _state.CurrentStateVersion >= 38.0020m)
                    {
						SetIds(componentItem.Id, componentItem.Modifiers);
					}
					else if (_state.CurrentStateVersion >= 35.0090m)
					{
						foreach (OrderItemModifier itemModifier in componentItem.Modifiers)
						{
							itemModifier.ParentEntryId = componentItem.Id;
						}
					}

					order.Entries.AddItem(componentItem);
					// From 35.006, a new component marked as sent is removed from kitchen queues
					// before it is queued again below.
					if (_state.CurrentStateVersion >= 35.0060m && componentItem.Sent)
					{
					    _stateProcessor.RemoveItemFromKitchenQueues(order, componentItem);
					}

					_stateProcessor.AddItemToKitchenQueue(_theEvent, _time, order, componentItem);
					_state.GetItemState(componentItem.ItemId).QuantitySold++;
				}
			}

			// The composite is queued in the same version windows in which existing components are
			// re-queued.
			if ((_state.CurrentStateVersion >= 31.9910m && _state.CurrentStateVersion < 32.00m) || _state.CurrentStateVersion >= 32.04m)
			{
				_stateProcessor.AddItemToKitchenQueue(_theEvent, _time, order, compositeItem);
			}

			_stateProcessor.CalculateAndUpdateAutoNumber(order);
            // Unlike breaking a combo, this recalculation keeps the calculator's default settings.
            _stateProcessor.RecalculateOrder(order, _employeeId, _time, _terminalId);
        }

		protected override void Validate()
		{
			new MakeComboValidator(_terminalId, _employeeId, _orderId, _componentItems, _settings, _state).Execute();
		}

		#endregion
	}
}
