namespace Pos.State.Validation.Operations
{
	/// <summary>
	/// Validation for the Remove Payment Adjustments operation.
	/// </summary>
	public class RemovePaymentAdjustmentsValidator : IOperationValidator
	{
		private readonly int _employeeId;
		private readonly long _orderId;
		/// <summary>
		/// Checked only from state version 31.4 on.
		/// </summary>
		private readonly int _paymentDetailId;
		private readonly int _paymentId;
		private readonly ILocationState _state;
		private readonly StateValidator _stateValidator;
		private readonly int _terminalId;
		private readonly int _tillNumber;

		/// <summary>
		/// Instantiates a new <see cref="RemovePaymentAdjustmentsValidator"/>.
		/// </summary>
		/// <param name="terminalId">The ID of the terminal adding payments from.</param>
		/// <param name="employeeId">The ID of the employee performing the operation.</param>
		/// <param name="orderId">The ID of the order the payment adjustment is being removed from.</param>
		/// <param name="paymentId">The ID of the payment the adjustment is being removed from.</param>
		/// <param name="paymentDetailId">The ID of the payment detail adjustment being removed from.</param>
		/// <param name="tillNumber">The number of the till the gift card used to settle the payment has been set up for (Not the till the original payment was made on)</param>
		/// <param name="settings">The location settings.</param>
		/// <param name="state">The state.</param>
		public RemovePaymentAdjustmentsValidator(int terminalId, int employeeId, long orderId, int paymentId, int paymentDetailId, int tillNumber, Settings.ILocationSettings settings, ILocationState state)
		{
			_terminalId = terminalId;
			_employeeId = employeeId;
			_orderId = orderId;
			_paymentDetailId = paymentDetailId;
			_paymentId = paymentId;
			// The gift card's till, not the till of the original payment.
			_tillNumber = tillNumber;
			_state = Utilities.Guard.ArgumentNotNull(state, nameof(state));
			_stateValidator = StateValidatorFactory.Create(settings, _state);
		}

		/// <summary>
		/// Executes the remove payment adjustments validation.
		/// </summary>
		public void Execute()
		{
			// Web terminals skip the terminal and employee checks below.
			bool isWebTerminal = ValidationHelper.IsWebTerminal(_terminalId);
			if (!isWebTerminal)
			{
				_stateValidator.ValidateTerminal(_terminalId);
				_stateValidator.ValidateTerminalCanProcessPayments(_terminalId);
				_stateValidator.ValidateEmployee(_employeeId);
				_stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
				_stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
			}
			_stateValidator.ValidateOrder(_orderId);
			if (!isWebTerminal)
			{
				_stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);
			}
			var validatedPayment = _stateValidator.GetValidOrderPayment(_orderId, _paymentId, true);
			var validTender = _stateValidator.GetValidTender(validatedPayment.TenderId);

			// Adjustment support is checked before the gift card type, so a payment that cannot be
			// adjusted reports that error first.
			if (!Ordering.PaymentHelper.SupportsAdjustments(validatedPayment.Type, validTender))
			{
				throw new StateValidationException(StateValidationErrorCode.PaymentCannotBeAdjusted);
			}

			if (validatedPayment.Type != Ordering.PaymentType.GiftCard)
			{
				throw new StateValidationException(StateValidationErrorCode.OperationNotSupportedForPaymentType);
			}

			// On a web terminal, till 0 skips till validation; other terminals always validate the
			// till, including 0.
			if (!isWebTerminal || _tillNumber != 0)
			{
				ValidationHelper.ValidateTillNumber(_tillNumber, _terminalId, _employeeId, validatedPayment, _stateValidator, _state);
			}

			// Before 31.4 the detail id is not validated at all.
			if (_state.CurrentStateVersion >= 31.4m)
			{
				var validatedPaymentDetail = _stateValidator.GetValidOrderPaymentDetail(_orderId, _paymentId, _paymentDetailId);
				if (validatedPaymentDetail.AdjustmentType != Ordering.PaymentDetailAdjustmentType.Adjust)
				{
					throw new StateValidationException(StateValidationErrorCode.OperationNotSupportedForPaymentDetailAdjustmentType);
				}
			}
		}
	}
}
