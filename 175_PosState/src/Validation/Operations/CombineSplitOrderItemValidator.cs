using System;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for the Combine Split Order Item operation.
	/// </summary>
	public class CombineSplitOrderItemValidator : IOperationValidator
	{
		/// <summary>
		/// The selected item count must equal this exactly; for example a split into 3 needs 3
		/// selected items.
		/// </summary>
		private readonly byte _denominator;
		private readonly int _employeeId;
		private readonly long _orderId;
		private readonly IdList _selectedOrderItemIds;
		private readonly short _splitItemId;
		private readonly StateValidator _stateValidator;
		private readonly int _terminalId;

		/// <summary>
		/// Instantiates a new combine split order item validator.
		/// </summary>
		/// <param name="terminalId">The unique identifier of the terminal.</param>
		/// <param name="employeeId">The unique identifier of the employee.</param>
		/// <param name="orderId">The unique identifier of the order.</param>
		/// <param name="selectedOrderItemIds">The unique identifiers of the order items to be combined.</param>
		/// <param name="denominator">The current denominator for the split.  If the split is subsequently modified, the new denominator cannot be smaller than this number.</param>
		/// <param name="splitItemId">The unique identifier of the item that the split is based on.</param>
		/// <param name="settings">The settings object from the location.</param>
		/// <param name="state">The state object from the location.</param>
		public CombineSplitOrderItemValidator(int terminalId, int employeeId, long orderId, IdList selectedOrderItemIds, byte denominator, short splitItemId, Settings.ILocationSettings settings, ILocationState state)
		{
			_terminalId = terminalId;
			_employeeId = employeeId;
			_denominator = denominator;
			_orderId = orderId;
			_selectedOrderItemIds = selectedOrderItemIds;
			_splitItemId = splitItemId;
			_stateValidator = StateValidatorFactory.Create(settings, state);
		}

		/// <summary>
		/// Executes the validation.
		/// </summary>
		/// <exception cref="StateValidationException">
		/// An operation validation exception if any of the values are not valid.
		/// </exception>
		public void Execute()
		{
			_stateValidator.ValidateTerminal(_terminalId);
			_stateValidator.ValidateEmployee(_employeeId);
			_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
			_stateValidator.ValidateOrder(_orderId);
			_stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);

			// Throws a null reference exception if _selectedOrderItemIds is null, because nothing
			// guards it.
			if(_selectedOrderItemIds.Count != _denominator)
			{
				throw new StateValidationException(StateValidationErrorCode.SplitOrderItemDenominatorMismatch);
			}

			foreach (var selectedOrderItemId in _selectedOrderItemIds)
			{
				var orderItem = _stateValidator.GetValidOrderItem(_orderId, selectedOrderItemId);
				// Each selected item must be a parent item with the same split id; the first item
				// that fails stops the check.
				if (orderItem.Type != OrderEntryType.Item)
				{
					throw new StateValidationException(StateValidationErrorCode.InvalidItemType);
				}

				if (orderItem.SplitItemId != _splitItemId)
				{
					throw new StateValidationException(StateValidationErrorCode.SplitOrderItemSplitItemIdMismatch);
				}
			}
		}
	}
}
