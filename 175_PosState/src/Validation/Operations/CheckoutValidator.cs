using Pos.Extensions;
using Pos.State.Ordering;
using Pos.State.TillManagement;

namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for the Checkout operation.
	/// </summary>
	public class CheckoutValidator : IOperationValidator
	{
		/// <summary>
		/// Terminal id that skips terminal checks in Execute, as terminal 0 does.
		/// </summary>
		private const int WebTerminalId = 1012;

		private readonly int _employeeId;
		private readonly int _terminalId;
		private readonly int _tillNumber;
		private readonly decimal _declaredCash;
		private readonly decimal _cashOverShort;
		private readonly int _approverEmployeeId;
		private readonly CheckoutType _checkoutType;
		private readonly bool _endOfDayTriggered;
		private readonly Settings.ILocationSettings _settings;
		private readonly ILocationState _state;
		private readonly StateValidator _stateValidator;

		/// <summary>
		/// Constructor -
		/// </summary>
		/// <param name="terminalId">The unique identifier of the terminal the operation is running on.</param>
		/// <param name="employeeId">The unique identifier of the employee performing the operation.</param>
		/// <param name="tillNumber">The unique identifier of the till being checked out.</param>
		/// <param name="declaredCash">The declared amount of cash in the drawer.</param>
		/// <param name="cashOverShort">The cash over short amount.</param>
		/// <param name="approverEmployeeId">The unique identifier of the employee approving the checkout.</param>
		/// <param name="checkoutType">The type of checkout.  Assigned will checkout an assigned till, unassigned will check out an unassigned till.</param>
		/// <param name="endOfDayTriggered">identifies if the operation is triggered from EndOfDay.</param>
		/// <param name="settings">The settings object.</param>
		/// <param name="state">The state.</param>
		public CheckoutValidator(int terminalId, int employeeId, int tillNumber, decimal declaredCash, decimal cashOverShort, int approverEmployeeId, CheckoutType checkoutType, bool endOfDayTriggered, Settings.ILocationSettings settings, ILocationState state)
		{
			_employeeId = employeeId;
			_terminalId = terminalId;
			_tillNumber = tillNumber;
			_declaredCash = declaredCash;
			_cashOverShort = cashOverShort;
			_approverEmployeeId = approverEmployeeId;
			_checkoutType = checkoutType;
			_endOfDayTriggered = endOfDayTriggered;
			_settings = Utilities.Guard.ArgumentNotNull(settings, nameof(settings));
			_state = Utilities.Guard.ArgumentNotNull(state, nameof(state));

			_stateValidator = StateValidatorFactory.Create(settings, _state);
		}

		/// <summary>
		/// Executes the validation.
		/// </summary>
		/// <exception cref="StateValidationException">
		/// An operation validation exception if the terminal, amounts, or till checkout type are not valid.
		/// </exception>
		public void Execute()
		{
			//The terminal is not validated for the zero terminal and the web terminal.
			if ((_terminalId != 0) && (_terminalId != WebTerminalId))
			{
				_stateValidator.ValidateTerminal(_terminalId);
				_stateValidator.ValidateTerminalCanProcessPayments(_terminalId);
			}

			// Till number 0 means no till, so till stays null and every later use of it sits
			// behind a _tillNumber != 0 check or a null-conditional.
			var till = (_tillNumber == 0) ? null : _stateValidator.GetValidTill(_tillNumber, true);

			//24-1627 If there is an employee, assume that this is an attempt to check out an individual till...
			//...If this call is being done when the end of day has already been triggered elsewhere (from the command bar), skip the employee validation. Otherwise, there will be problems with end of day resulting from the command bar "close day" command, because there is no employee ID for the command bar.
			if (!_endOfDayTriggered || _employeeId != 0)
			{
				_stateValidator.ValidateEmployee(_employeeId);
				_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);

				//check assigned tills for checkout approval required
				if (!_endOfDayTriggered && _checkoutType == CheckoutType.Employee)
				{
					//if the employee is the owner of the drawer
					if ((till?.OwnerEmployeeId ?? 0) == _employeeId)
					{
						//get current employee job
						var employee = _state.GetEmployeeState(_employeeId);
						// Assumes the employee has a current job, which the clocked-in check above
						// is meant to guarantee.
						var job = _settings.Jobs[employee.CurrentJob.JobId];

						//if job has permission required
						if (job.CheckoutRequiresApproval)
						{
							// Set only by CanEmployeeApproveWithoutBeingClockedIn; stays 0 when
							// the employee approves their own checkout or on older state versions.
							var approverJobId = default(int);
							if (_approverEmployeeId != _employeeId)
							{
								//validate the approver is a valid employee 
								_stateValidator.ValidateEmployee(_approverEmployeeId);

								// Versions 38.1110 up to 39.0000 and from 39.0570 on let a job
								// approve without the approver being clocked in.
								if ((_state.CurrentStateVersion >= 38.1110m && _state.CurrentStateVersion < 39.0000m) ||
									_state.CurrentStateVersion >= 39.0570m)
								{
									if (!ValidationHelper.CanEmployeeApproveWithoutBeingClockedIn(_state, _settings, _approverEmployeeId, out approverJobId))
									{
										//validate the approver is clocked in.
										_stateValidator.ValidateEmployeeClockedIn(_approverEmployeeId, true);
									}
								}
								else
								{
									//validate the approver is clocked in.
									_stateValidator.ValidateEmployeeClockedIn(_approverEmployeeId, true);
								}
							}
							// The bounds here are exclusive at 39.0000, so exactly 39.0000 takes
							// neither branch and no approver right is checked; versions 14.0 and
							// below skip the right check too.
							if ((_state.CurrentStateVersion > 14.0m && _state.CurrentStateVersion < 38.1110m) ||
								(_state.CurrentStateVersion > 39.0000m && _state.CurrentStateVersion < 39.0570m))
							{
								_stateValidator.ValidateEmployeeHasRight(_approverEmployeeId, SecurityLevelType.ApproveCheckout);
							}
							else if ((_state.CurrentStateVersion >= 38.1110m && _state.CurrentStateVersion < 39.0000m) ||
								_state.CurrentStateVersion >= 39.0570m)
							{
								// No current job means the approver passed through
								// CanEmployeeApproveWithoutBeingClockedIn, so the right is checked
								// against the job it returned.
								if (_state.GetEmployeeState(_approverEmployeeId)?.CurrentJob == null)
								{
									//Check to see if the employee is one approving through an assigned job
									_stateValidator.ValidateEmployeeHasRight(_approverEmployeeId, approverJobId, SecurityLevelType.ApproveCheckout);
								}
								else
								{
									//The approver is clocked in, so the current job is checked
									_stateValidator.ValidateEmployeeHasRight(_approverEmployeeId, SecurityLevelType.ApproveCheckout);
								}
							}
						}
					}
				}
			}

			if (_tillNumber != 0)
			{
				_stateValidator.ValidateTillIsOpen(_tillNumber);
			}

			if (!_endOfDayTriggered)
			{
				//check orders
				if (!_settings.Options.Accounting.DrawerCheckout.AllowOpenOrders)
				{
					// Runs even when _tillNumber is 0, checking whatever TillHasOpenOrder treats
					// as till 0.
					if (_state.TillHasOpenOrder(_tillNumber))
					{
						throw new StateValidationException(StateValidationErrorCode.CannotCheckoutWithOpenTillOrders);
					}
				}

				//if there are open orders and this is the last open till, need to send an error.
				OpenOrderOptions openOrderValidationMask = (_state.CurrentStateVersion >= 15.0m) ? OpenOrderOptions.IncludeFuture : OpenOrderOptions.None;
				// Blocks closing the last open till while any open order remains; from state
				// version 15.0 location-wide open orders also count.
				if ((_state.Tills.GetOpenTillCount() == 1) && _state.HasOpenOrder(null, openOrderValidationMask))
				{
					throw new StateValidationException(StateValidationErrorCode.CannotCheckoutWithOpenOrders).AddData(nameof(_tillNumber), _tillNumber.ToString());
				}
			}


			if (_tillNumber != 0)
			{
				//if a till is being checked out as unassigned, ensure it is a cash drawer that does not belong to an employee
				if (_checkoutType == CheckoutType.Drawer)
				{
					// till is not null here because _tillNumber != 0 made GetValidTill run above.
					if (!till.IsAssignedToCashDrawer || till.OwnerEmployeeId != 0)
					{
						throw new StateValidationException(StateValidationErrorCode.WrongCheckoutType);
					}
				}
				//a public till cannot be checked out with checkout type honor checkout authorization
				else if (_checkoutType == CheckoutType.Employee && till.IsPublic)
				{
					throw new StateValidationException(StateValidationErrorCode.WrongCheckoutType);
				}
			}

			// Amounts are checked last, so terminal, employee and till errors are reported first.
			_stateValidator.ValidateCurrencyAmount(_declaredCash);
			_stateValidator.ValidateCurrencyAmount(_cashOverShort);
		}
	}
}
