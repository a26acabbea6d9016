/*
 * Checks that a request to remove payments from an order may go ahead, throwing when a check
 * fails. Requests from web terminals skip every terminal and employee check. The order checks and
 * per-payment checks apply to every caller. Each listed payment must belong to the order, and a
 * payment that names a till also goes through the shared till-number rules in ValidationHelper.
 */
using System.Collections.Generic;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Validation.Operations
{
    public class RemovePaymentsValidator : IOperationValidator
    {
        #region Members

        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly List<RemovePaymentDetail> _payments;
        private readonly ILocationState _state;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;

        #endregion


        #region Construction

        public RemovePaymentsValidator(int terminalId, int employeeId, long orderId, List<RemovePaymentDetail> payments, ILocationSettings settings, ILocationState state)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            // payments and state are guarded against null here; settings goes straight to the
            // factory.
            _payments = Guard.ArgumentNotNull(payments, nameof(payments));
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateValidator = StateValidatorFactory.Create (settings, state);
        }

        #endregion


        #region IOperationValidator Implementation

        public void Execute()
        {
            bool isWebTerminal = ValidationHelper.IsWebTerminal (_terminalId);

            if (!isWebTerminal)
            {
                _stateValidator.ValidateTerminal (_terminalId);
                _stateValidator.ValidateTerminalCanProcessPayments (_terminalId);
                _stateValidator.ValidateEmployee (_employeeId);
                _stateValidator.ValidateEmployeeClockedIn (_employeeId, true);
                _stateValidator.ValidateEmployeeCanProcessPayments (_employeeId, _terminalId, _orderId);
            }

            // The order must exist and be open, even for web terminals.
            _stateValidator.ValidateOrder (_orderId);
            _stateValidator.ValidateOrderIsOpen (_orderId);

            if (!isWebTerminal)
            {
                // This runs after the order checks, so an unknown order is reported before any
                // permission failure.
                _stateValidator.ValidateEmployeeCanModifyOrder (_employeeId, _orderId);
            }
            
            // make sure payments are valid

            if (_payments.Count == 0)
            {
                // An empty payment list is rejected with NoDetailsSpecified instead of passing
                // with nothing to check.
                throw new StateValidationException(StateValidationErrorCode.NoDetailsSpecified);
            }

            foreach (RemovePaymentDetail payment in _payments)
            {
                IPayment orderPayment = _stateValidator.GetValidOrderPayment (_orderId, payment.Id, true);

                // A till number of 0 means the payment names no till, so till validation is
                // skipped for it.
                if (payment.TillNumber != 0)
                {
                    ValidationHelper.ValidateTillNumber (payment.TillNumber, _terminalId, _employeeId, orderPayment, _stateValidator, _state);
                }
            }
        }

        #endregion
    }
}
