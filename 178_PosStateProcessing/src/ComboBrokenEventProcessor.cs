/*
 * Breaks a combo by undoing the links made when the combo was formed. Process finds the composite
 * item, detaches its active component items, and resets each component to its own price from
 * settings. It then deletes the composite, reduces the composite item's quantity sold, and takes
 * the composite off the kitchen queues. Finally it recomputes the auto number and recalculates the
 * order with combo auto-creation turned off. Validate, run first by Execute, delegates to
 * BreakComboValidator.
 */
using System;
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
	/// <summary>
	/// Event processor relative to an order 'break combo' event.
	/// </summary>
	internal class ComboBrokenEventProcessor : EventProcessor
	{
		#region Private Members

		private readonly int _employeeId;
		private readonly long _orderId;
		private readonly int _orderItemId;
		private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
		private readonly DateTime _time;

		/// <summary>
		/// Processes a Break Combo event.
		/// </summary>
		public ComboBrokenEventProcessor(int terminalId, int employeeId, long orderId, int orderItemId, DateTime time, IState state, ILocationSettings settings, StateProcessor stateProcessor)
		{
			_terminalId = terminalId;
			_employeeId = employeeId;
			_orderId = orderId;
			_orderItemId = orderItemId;
			_time = time;
			_settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
		}

		#endregion

		#region Overrides of EventProcessor

		protected override void Process()
		{
			Order order = _state.Orders.GetById(_orderId);
		    OrderItem compositeOrderItem = order.GetOrderItemById(_orderItemId, _state.CurrentStateVersion);

            // Only active items that point at this composite are detached; zeroing both ids makes
            // them standalone items.
            foreach (OrderItem item in order.GetActiveItems().Where(i => i.CompositeOrderItemId == compositeOrderItem.Id))
            {
                item.CompositeComponentId = 0;
                item.CompositeOrderItemId = 0;
			    // The combo price set by ItemComboHelper is dropped in favour of the item's own
			    // settings price.
			    item.Price = _settings.Items[item.ItemId].Price;
			}

		    // The composite is marked deleted rather than removed, so it stays in the order's
		    // entries.
		    compositeOrderItem.Deleted = true;

            // From state version 45.011 the kitchen order is also told which composite id is going
            // away.
            if (_state.CurrentStateVersion >= 45.0110m)
            {
                _stateProcessor.UpdateKitchenOrderCompositeOrderItemId(compositeOrderItem.Id, _orderId);
            }

			_state.DecrementItemQuantitySold(compositeOrderItem.ItemId);
            _stateProcessor.RemoveItemFromKitchenQueues(order, compositeOrderItem);
			_stateProcessor.CalculateAndUpdateAutoNumber(order);
            // CanAutoCreateCombos is set to false for this recalculation only.
            _stateProcessor.RecalculateOrder(order, _employeeId, _time, _terminalId, calculator => calculator.CanAutoCreateCombos = false);
		}

		protected override void Validate()
		{
			new BreakComboValidator(_terminalId, _employeeId, _orderId, _orderItemId, _settings, _state).Execute();
		}

		#endregion
	}
}
