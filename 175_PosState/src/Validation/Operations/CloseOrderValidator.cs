using System;
using System.Linq;
using System.Collections.Generic;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.TillManagement;

namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for the Close Order operation.
	/// </summary>
	public class CloseOrderValidator : IOperationValidator
	{
		/// <summary>
		/// Terminal id that skips terminal checks in Execute, as terminal 0 does.
		/// </summary>
		private const int WebTerminalId = 1012;

		private readonly int _approvingEmployeeId;
		private readonly int _employeeId;
		private readonly bool _endOfDayTriggered;
		private readonly decimal _change;
		/// <summary>
		/// Not readonly because Execute loads it; the private Ensure methods depend on Execute
		/// having set it first.
		/// </summary>
		private Order _order;
		private readonly long _orderId;
		private readonly IEnumerable<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;
		private IModifierSubstitutionValidator _modifierSubstitutionValidator;
		private readonly Settings.ILocationSettings _settings;
		private readonly ILocationState _state;
		private readonly StateValidator _stateValidator;
		private readonly int _terminalId;
		private readonly int _tillNumberUsedByEmployeeClosingOrder;

		/// <summary>
		/// Instantiates a new close order validator.
		/// </summary>
		/// <param name="orderId">The unique identifier of the order being closed.</param>
		/// <param name="employeeId">The unique identifier of the employee closing the order.</param>
		/// <param name="approvingEmployeeId">The unique identifier of the employee required to approve the order closure.</param>
		/// <param name="terminalId">The unique identifier of the terminal the close order is happening on.</param>
		/// <param name="change">The amount change to give back to the guest, if tendering in cash.</param>
		/// <param name="orderItemAdditionalDataChanges">Additional data changes to save to the order items.</param>
		/// <param name="settings">The location settings.</param>
		/// <param name="state">The state.</param>
		/// <param name="tillNumberUsedByEmployeeClosingOrder">The unique identifier of the till being used by the employee to close the order.</param>
		/// <param name="endOfDayTriggered">The value identifies if Close Day triggered from EndOfDayController</param>
		public CloseOrderValidator(long orderId, int employeeId, int approvingEmployeeId, int terminalId, decimal change, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges, Settings.ILocationSettings settings, ILocationState state, int tillNumberUsedByEmployeeClosingOrder, bool endOfDayTriggered)
		{
			_approvingEmployeeId = approvingEmployeeId;
			_change = change;
			_employeeId = employeeId;
			_orderId = orderId;
			_orderItemAdditionalDataChanges = orderItemAdditionalDataChanges;
			_state = Utilities.Guard.ArgumentNotNull(state, nameof(state));
			_stateValidator = StateValidatorFactory.Create(settings, state);
			_settings = settings;
			_terminalId = terminalId;
			_tillNumberUsedByEmployeeClosingOrder = tillNumberUsedByEmployeeClosingOrder;
			_modifierSubstitutionValidator = new ModifierSubstitutionValidator();
			_endOfDayTriggered = endOfDayTriggered;
		}

		/// <summary>
		/// Throws when a modifier on the order has no matching substitution under the current state
		/// version.
		/// </summary>
		private void EnsureModifierSubstitution()
		{
			var _modifierSubstitutionValidationResult = _modifierSubstitutionValidator.ValidateModifierSubstitution(_state.CurrentStateVersion, _settings, _order);

			if (!_modifierSubstitutionValidationResult.IsValid)
			{
				throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
			}
		}
		private void EnsureOrderHasNoDeferredModifiers()
		{
			if (_state.GetDeferredOrderItems(_order).Any())
			{
				throw new StateValidationException(StateValidationErrorCode.OrderHasDeferredModifiers);
			}
		}

		/// <summary>
		/// The job id comes from CanEmployeeApproveWithoutBeingClockedIn in Execute and is 0 when
		/// no such job was found.
		/// </summary>
		private void EnsureOrderCanBeClosedByEmployee(int canApproveWithoutBeingClockedInJobId)
		{
			//If no employee has been selected or the employee owns the order, proceed to close the order
			if (_employeeId == 0 || _employeeId == _order.OwnerId) return;

			//Only orders owned by a delivery driver need further checks
			var isEmployeeCurrentlyDeliveryDriver = _state.IsEmployeeCurrentlyDeliveryDriver(_order.OwnerId);
			// Orders owned by anyone other than a current delivery driver need no further owner
			// check.
			if (!isEmployeeCurrentlyDeliveryDriver) return;

			//If the current employee has the right needed to modify other drivers' orders, proceed
			var securityLevelRequired = SecurityLevelType.CanCloseOrdersAssignedToDeliveryDrivers;
			var currentEmployeeHasRight = _stateValidator.EmployeeCurrentJobHasSecurityLevelType(_employeeId, securityLevelRequired);
			if (currentEmployeeHasRight) return;

			// This range includes 39.0000 itself, unlike the matching check in Execute which
			// excludes it.
			if ((_state.CurrentStateVersion >= 38.1110m && _state.CurrentStateVersion <= 39.0000m)
				|| _state.CurrentStateVersion >= 39.0570m)
			{
				if (_approvingEmployeeId != 0)
				{
					//Test On Approver Assigned Job Rights
					var approverCurrentJobHasRight = _stateValidator.EmployeeCurrentJobHasSecurityLevelType(_approvingEmployeeId, securityLevelRequired);
					if (approverCurrentJobHasRight) return;

					//Test On Approver Assigned Job Rights Considering An Specific Job
					if (canApproveWithoutBeingClockedInJobId != 0)
					{
						var approverInJobHasRight = _stateValidator.EmployeeHasSecurityLevelType(_approvingEmployeeId, canApproveWithoutBeingClockedInJobId, securityLevelRequired);
						if (approverInJobHasRight) return;
					}
				}
			}
			else //Old logic
			{
				if (_approvingEmployeeId != 0)
				{
					//Test On Approver Assigned Job Rights
					var approverCurrentJobHasRight = _stateValidator.EmployeeCurrentJobHasSecurityLevelType(_approvingEmployeeId, securityLevelRequired);
					if (approverCurrentJobHasRight) return;
				}
			}

			// From 32.13 the general modify-order check decides; on older versions reaching here
			// always fails.
			if (_state.CurrentStateVersion >= 32.13m)
			{
				_stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _order);
				return;
			}

			throw new StateValidationException(StateValidationErrorCode.EmployeeCannotCloseOrder);
		}

		/// <summary>
		/// Executes the validation.
		/// </summary>
		/// <exception cref="StateValidationException">
		/// An operation validation exception if the order is not valid.
		/// </exception>
		public void Execute()
		{
			_order = _stateValidator.GetValidOrder(_orderId);
			// GetValidOrder comes first so _order is set before any later check reads it.
			_stateValidator.ValidateOrderIsOpen(_orderId);
			//Variable needed to hold an overwritten in the logic job Id in the following code
			int canApproveWithoutBeingClockedInJobId = 0;

			if (_approvingEmployeeId != 0)
			{
				_stateValidator.ValidateEmployee(_approvingEmployeeId);
				//The approver may approve without being clocked in when a job allows it
				if ((_state.CurrentStateVersion >= 38.1110m && _state.CurrentStateVersion < 39.0000m) ||
					_state.CurrentStateVersion >= 39.0570m)
				{
					// The out parameter keeps the approving job id for
					// EnsureOrderCanBeClosedByEmployee.
					if (!ValidationHelper.CanEmployeeApproveWithoutBeingClockedIn(_state, _settings, _approvingEmployeeId, out  canApproveWithoutBeingClockedInJobId))
					{
						_stateValidator.ValidateEmployeeClockedIn(_approvingEmployeeId, true);
					}
				}
				else
				{ 
					_stateValidator.ValidateEmployeeClockedIn(_approvingEmployeeId, true);
				}
			}

			//An employee ID and change will only posses a value if this is a close order by an employee as opposed to a
			//call being done automatically by the system (like at the end of day).
			if (_employeeId != 0)
			{
				_stateValidator.ValidateEmployee(_employeeId);
				_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
			}

			//During the kiosk closing we do not have a terminal id
			if (_terminalId != 0 && _terminalId != WebTerminalId)
			{
				_stateValidator.ValidateTerminal(_terminalId);
				_stateValidator.ValidateTerminalCanModifyOrders(_terminalId);
			}

			ValidateOrderItemAdditionalDataChanges();

			//If the order is empty, it's been validated, exit.
			if (_order.IsEmpty())
			{
				// An empty order skips every balance, tender and till check below.
				return;
			}

			//An unsent order that still has items to send cannot be closed
			if((_state.CurrentStateVersion >= 32.45m && _state.CurrentStateVersion < 33.00m)
				|| _state.CurrentStateVersion >= 33.19m)
			{
				// From 38.1020 sendable not-held items block the close; earlier versions look at
				// unsent not-held items instead.
				if (!_order.Sent && !_order.Refund && (_order.IsFutureOrder || (_state.CurrentStateVersion >= 38.1020m && _order.HasSendableAndNotHeldItems(_state.CurrentStateVersion)) || (_state.CurrentStateVersion < 38.1020m && _order.HasUnsentNotHeldItems())))
				{
					throw new StateValidationException(StateValidationErrorCode.OrderNotSent);
				}
			}

			// A refund order cannot be closed with a negative order balance.
			if (_order.Refund && _order.Balance < 0)
			{
				// Refund orders may close only with a balance of zero or more.
				throw new StateValidationException(StateValidationErrorCode.RefundDue);
			}

			//verify the balance is 0 before allowing the close for a "non" refund order
			if (!_order.Refund)
			{
				// The change makes up the negative balance; for example a balance of -5.00 with
				// change 5.00 sums to zero.
				if (_order.Balance + _change != 0)
				{
					throw new StateValidationException(StateValidationErrorCode.BalanceDue);
				}
				// From 20.0 a negative balance must equal the order's own change with the sign
				// flipped, e.g. balance -5.00 needs Change 5.00.
				if (_state.CurrentStateVersion > 20.0m && _order.Balance < 0 && -_order.Change != _order.Balance)
				{
					throw new StateValidationException(StateValidationErrorCode.BalanceDue);
				}
			}

			//verify that the change parameter matches the change being tendered.
			if (_change != _order.Change)
			{
				throw new StateValidationException(StateValidationErrorCode.OrderChangeMismatch);
			}

			//Only the order owner can amend the tender.
			if ((_state.CurrentStateVersion >= 32.32m && _state.CurrentStateVersion < 33.00m)
				|| _state.CurrentStateVersion >= 33.05m)
			{
				if (_state.CurrentStateVersion >= 43.0080m)
				{
					// From 43.0080 an employee with no till is allowed when the order's future
					// order auto-closes.
					if (!_order.Training && ((_employeeId == 0 && _tillNumberUsedByEmployeeClosingOrder != 0) || ((_order.FutureOrder == null || !_order.FutureOrder.AutoClose) && (_employeeId != 0 && _tillNumberUsedByEmployeeClosingOrder == 0))))
					{
						throw new StateValidationException(StateValidationErrorCode.InvalidEmployeeTillCombination);
					}
				}
				else
				{
					// Throws when exactly one of employee and till is zero; both zero or both
					// nonzero pass. The product check assumes positive ids.
					if (!_order.Training && (_employeeId + _tillNumberUsedByEmployeeClosingOrder != 0) && (_employeeId * _tillNumberUsedByEmployeeClosingOrder == 0))
					{
						throw new StateValidationException(StateValidationErrorCode.InvalidEmployeeTillCombination);
					}
				}
			}

			//validate that any external payments on the order have a till selected
			if (_state.CurrentStateVersion >= 41.0040m && _state.CurrentStateVersion < 41.0130m)
			{
				// Applies only between 41.0040 and 41.0130: an external payment with no till needs
				// a till on the order or from the closing employee.
				if (_order.Payments.Where(p => p.Type == PaymentType.External).Any(p => p.Details.Any(d => d.TillNumber == 0))
					&& _order.TillNumber == 0
					&& _tillNumberUsedByEmployeeClosingOrder == 0)
				{
					throw new StateValidationException(StateValidationErrorCode.EmployeeCannotCloseOrder);
				}
			}

			// The till checks below differ by version: newer ranges use TillHelper.CanUseTill,
			// older ones the employee's till number.
			if ((_state.CurrentStateVersion >= 43.0110m && _state.CurrentStateVersion < 44.0000m)
				|| _state.CurrentStateVersion >= 44.0060m)
			{
				bool validClaimedOrder = !_order.Training && (_order.FutureOrder == null || !_order.FutureOrder.AutoClose) && _employeeId != 0;
				if (validClaimedOrder)
				{
					if ((_state.CurrentStateVersion >= 32.32m && _state.CurrentStateVersion < 33.00m) ||
						_state.CurrentStateVersion >= 33.05m)
					{
						if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && !TillHelper.CanUseTill(_tillNumberUsedByEmployeeClosingOrder, _terminalId, _employeeId, _settings, _state))
						{
							throw new StateValidationException(StateValidationErrorCode.TillNotValidForPayment);
						}
					}
					else
					{
						if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && _state.GetEmployeeTillNumber(_employeeId, _terminalId, false) == 0)
						{
							throw new StateValidationException(StateValidationErrorCode.EmployeeHasNoTill);
						}
					}
				}
			}
			else if ((_state.CurrentStateVersion >= 43.0080m && _state.CurrentStateVersion < 43.0110m)
				|| (_state.CurrentStateVersion >= 44.0000m && _state.CurrentStateVersion < 44.0060m))
			{
				bool validClaimedOrder = (_order.FutureOrder == null || !_order.FutureOrder.AutoClose) && _employeeId != 0 && !_order.Training;
				if (validClaimedOrder)
				{
					// Inside this version range this condition is never true, so the else branch
					// always runs.
					if (_state.CurrentStateVersion >= 32.32m && _state.CurrentStateVersion < 33.00m)
					{
						if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && !TillHelper.CanUseTill(_tillNumberUsedByEmployeeClosingOrder, _terminalId, _employeeId, _settings, _state))
						{
							throw new StateValidationException(StateValidationErrorCode.TillNotValidForPayment);
						}
					}
					else
					{
						if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && _state.GetEmployeeTillNumber(_employeeId, _terminalId, false) == 0)
						{
							throw new StateValidationException(StateValidationErrorCode.EmployeeHasNoTill);
						}
					}
				}
			}
			else if (_employeeId != 0 && !_order.Training)
			{
				if ((_state.CurrentStateVersion >= 32.32m && _state.CurrentStateVersion < 33.00m) ||
					_state.CurrentStateVersion >= 33.05m)
				{
					if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && !TillHelper.CanUseTill(_tillNumberUsedByEmployeeClosingOrder, _terminalId, _employeeId, _settings, _state))
					{
						throw new StateValidationException(StateValidationErrorCode.TillNotValidForPayment);
					}
				}
				else if (_order.Payments.Any(i => !i.Deleted && i.Details.Any(j => j.TillNumber == 0)) && _state.GetEmployeeTillNumber(_employeeId, _terminalId, false) == 0)
				{
					throw new StateValidationException(StateValidationErrorCode.EmployeeHasNoTill);
				}
			}

			// Runs after the money checks, so balance and tender errors are reported before
			// ownership errors.
			EnsureOrderCanBeClosedByEmployee(canApproveWithoutBeingClockedInJobId);

			// moving this to the end to keep validations the same. ensure this is the last call in the execute method.
			if (!_endOfDayTriggered)
			{
				// Skipped at end of day so leftover orders can still be closed automatically.
				EnsureOrderHasNoDeferredModifiers();
				EnsureModifierSubstitution();
			}
		}

		private void ValidateOrderItemAdditionalDataChanges()
		{
			// Null means no additional data changes and nothing to check.
			if (_orderItemAdditionalDataChanges == null)
			{
				return;
			}

			foreach (var orderItemWithChangedAdditionalData in _orderItemAdditionalDataChanges)
			{
				_stateValidator.ValidateOrderItem(_orderId, orderItemWithChangedAdditionalData.OrderItemId);
			}
		}
	}
}
