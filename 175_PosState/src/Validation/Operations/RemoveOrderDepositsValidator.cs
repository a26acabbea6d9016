using System;
using System.Linq;
using Pos.State.Data;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for RemoveOrderDespositsOperation
	/// </summary>
	public class RemoveOrderDepositsValidator : IOperationValidator
	{
		private readonly RemoveOrderDepositEntries _deposits;
		private readonly int _employeeId;
		/// <summary>
		/// May be null; Execute then loads the order by _orderId.
		/// </summary>
		private readonly Order _order;
		private readonly long _orderId;
		private readonly ILocationState _state;
		private readonly StateValidator _stateValidator;
		private readonly int _terminalId;

		/// <summary>
		/// Instantiates a new <see cref="RemoveOrderDepositsValidator"/>.
		/// </summary>
		/// <param name="terminalId">The ID of the terminal remove order deposits is being called from.</param>
		/// <param name="employeeId">The ID of the employee performing the operation.</param>
		/// <param name="orderId">The ID of the order with the deposits being removed from.</param>
		/// <param name="order">The order with the deposits being removed from.</param>
		/// <param name="deposits">The deposits to remove from the order.</param>
		/// <param name="settings">The location settings.</param>
		/// <param name="state">The state.</param>
		public RemoveOrderDepositsValidator(int terminalId, int employeeId, long orderId, Order order, RemoveOrderDepositEntries deposits, Settings.ILocationSettings settings, ILocationState state)
		{
			_terminalId = terminalId;
			_employeeId = employeeId;
			_orderId = orderId;
			_order = order;
			_deposits = Utilities.Guard.ArgumentNotNull(deposits, nameof(deposits));
			_state = Utilities.Guard.ArgumentNotNull(state, nameof(state));
			_stateValidator = StateValidatorFactory.Create(settings, _state);
		}

		/// <summary>
		/// Validates the order deposit details.
		/// </summary>
		public void Execute()
		{
			// Web terminals skip the terminal and employee checks, so employee id 0 is allowed for
			// them.
			bool isWebTerminal = ValidationHelper.IsWebTerminal(_terminalId);
			if (!isWebTerminal)
			{
				_stateValidator.ValidateTerminal(_terminalId);
				_stateValidator.ValidateTerminalCanProcessPayments(_terminalId);
				_stateValidator.ValidateEmployee(_employeeId);
				_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
				_stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
			}
			var validOrder = _order == null ? _stateValidator.GetValidOrder(_orderId) : _order;
			_stateValidator.ValidateOrderIsOpen(validOrder);

			if (!isWebTerminal)
			{
				_stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, validOrder);
			}

			// An empty deposit list is rejected, so the operation always has something to remove.
			if (_deposits.Count == 0)
			{
				throw new StateValidationException(StateValidationErrorCode.DepositNotFound);
			}

			foreach (var deposit in _deposits)
			{
				var validOrderDeposit = _stateValidator.GetValidOrderDeposit(validOrder, deposit.OrderDepositId, true);

				// Single throws unless the payment has exactly one detail.
				var tillNumber = deposit.Payment.Details.Single().TillNumber;
				// Till 0 means no till, so till validation is skipped.
				if (tillNumber != 0)
				{
					ValidationHelper.ValidateTillNumber(tillNumber, _terminalId, _employeeId, validOrderDeposit.Payment, _stateValidator, _state);
				}
			}
		}
	}
}
