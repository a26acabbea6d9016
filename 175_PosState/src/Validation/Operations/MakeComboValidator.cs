/*
 * Validates a make-combo request. It first checks the terminal, the employee and their clock-in,
 * the order, and the employee's right to modify that order through the StateValidator, then checks
 * each component order item against the location's item settings and its own flags, throwing a
 * StateValidationException with a specific code.
 */
using System.Collections.Generic;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for Make Combo
	/// </summary>
	public class MakeComboValidator : IOperationValidator
	{
		private readonly List<OrderItem> _componentItems;
		private readonly int _employeeId;
		private readonly long _orderId;
		private readonly Settings.ILocationSettings _settings;
		private readonly ILocationState _state;
		private readonly StateValidator _stateValidator;
		private readonly int _terminalId;

		/// <summary>
		/// constructor
		/// </summary>
		public MakeComboValidator(int terminalId, int employeeId, long orderId, List<OrderItem> componentItems, Settings.ILocationSettings settings, ILocationState state)
		{
			Utilities.Guard.ArgumentNotNullOrEmpty(componentItems, nameof(componentItems));
			_terminalId = terminalId;
			_employeeId = employeeId;
			_orderId = orderId;
			_componentItems = componentItems;
			_settings = Utilities.Guard.ArgumentNotNull(settings, nameof(settings));
			_state = Utilities.Guard.ArgumentNotNull(state, nameof(state));
			_stateValidator = StateValidatorFactory.Create(settings, state);
		}

		/// <summary>
		/// executes validation logic.
		/// </summary>
		public void Execute()
		{
			_stateValidator.ValidateTerminal(_terminalId);
			_stateValidator.ValidateEmployee(_employeeId);
			_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
			_stateValidator.ValidateOrder(_orderId);
			_stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);
			// Components are checked in list order, and the checks run in the order shown, so a
			// deleted component whose settings item is inactive reports InvalidItem, not
			// OrderItemDeleted.
			foreach (var component in _componentItems)
			{
				// A null item from the settings lookup is reported as InvalidItem.
				var item = _settings.Items[component.ItemId];
				if (item == null || item.IsDeleted || !item.Active)
				{
					throw new StateValidationException(StateValidationErrorCode.InvalidItem);
				}

				if (item.ItemType != ItemType.Normal)
				{
					throw new StateValidationException(StateValidationErrorCode.InvalidItemType);
				}

				// A positive CompositeOrderItemId marks a component already in a combo, so it
				// cannot join another.
				if (component.CompositeOrderItemId > 0)
				{
					throw new StateValidationException(StateValidationErrorCode.OrderItemAlreadyPartOfCombo);
				}

				if (component.Deleted)
				{
					throw new StateValidationException(StateValidationErrorCode.OrderItemDeleted);
				}

				// Sent components are rejected only below state version 35.0060; at 35.0 a sent
				// item fails, at 35.0060 it passes.
				if (_state.CurrentStateVersion < 35.0060m && component.Sent == true)
				{
					throw new StateValidationException(StateValidationErrorCode.OrderItemSent);
				}
			}
		}
	}
}
