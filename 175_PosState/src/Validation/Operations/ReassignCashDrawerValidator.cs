/*
 * Validates moving a cash drawer's till from one employee to another, and separately unassigning a
 * drawer from its employee. Both classes compute from the state version whether clock-in is
 * required, then confirm that the till exists, belongs to the expected employee and is tied to the
 * given drawer. Reassignment also stops the new employee from holding a second till or drawer.
 */
using System.Linq;
using Pos.Settings;
using Pos.State.Exceptions;
using Pos.State.TillManagement;
using Pos.Utilities;

namespace Pos.State.Validation.Operations
{
    public class ReassignCashDrawerValidator : IOperationValidator
    {
        private readonly int _cashDrawerId;
        private readonly int _newEmployeeId;
        private readonly int _originalEmployeeId;
        private readonly IStateValidator _stateValidator;
        private readonly ILocationState _state;
        private readonly ILocationSettings _settings;
        private readonly int _tillNumber;

        public ReassignCashDrawerValidator(int cashDrawerId, int originalEmployeeId, int newEmployeeId, int tillNumber,
            IStateValidator stateValidator, ILocationState state, ILocationSettings settings)
        {
            _cashDrawerId = cashDrawerId;
            _newEmployeeId = newEmployeeId;
            _originalEmployeeId = originalEmployeeId;
            _tillNumber = tillNumber;
            _settings = settings;
            _stateValidator = Guard.ArgumentNotNull(stateValidator, nameof(stateValidator));
            _state = Guard.ArgumentNotNull(state, nameof(state));
        }

        public void Execute()
        {
            // True below 33.26 and from 34.00 to below 34.02; for example, 33.5 and 34.05 give
            // false and 34.01 gives true. Both employees' clock-in checks receive this flag
            // instead of the fixed true other validators pass.
            var requireClockedIn = _state.CurrentStateVersion < 33.26m ||
                                   (_state.CurrentStateVersion >= 34.00m &&
                                    _state.CurrentStateVersion < 34.02m);
            _stateValidator.ValidateEmployeeClockedIn(_originalEmployeeId, requireClockedIn);
            _stateValidator.ValidateEmployeeClockedIn(_newEmployeeId, requireClockedIn);
            
            var till = _stateValidator.GetValidTill(_tillNumber, true);

            if (till.OwnerEmployeeId != _originalEmployeeId)
            {
                throw new StateValidationException(StateValidationErrorCode.TillNotValidForEmployee);
            }
            
            if (till.CashDrawerId != _cashDrawerId)
            {
                throw new StateValidationException(StateValidationErrorCode.CashDrawerNotAssigned);
            }

            // The new employee's state is read before the version split but used only on versions
            // before 40.0030.
            var employeeState = _state.GetEmployeeState(_newEmployeeId);
            // From 40.0030 the rule is per terminal: if the till has a drawer, the new employee is
            // rejected only when already assigned a drawer on that drawer's terminal. Older
            // versions reject any non-zero till number the new employee holds.
            if (_state.CurrentStateVersion >= 40.0030m)
            {
                if (till.IsAssignedToCashDrawer)
                {
                    var cashDrawer = _settings.CashDrawers.GetById(till.CashDrawerId);
                    if (TillHelper.IsEmployeeAssignedCashDrawerOnTerminal(_newEmployeeId, cashDrawer.TerminalId, _state, _settings))
                    {
                        throw new StateValidationException(StateValidationErrorCode.EmployeeAlreadyHasCashDrawerOnTerminal);
                    }
                }   
            }
            else if (employeeState.TillNumbers.Any(tn => tn != 0))
            {
                throw new StateValidationException(StateValidationErrorCode.EmployeeAlreadyHasTill);
            }
        }
    }

    public class UnassignCashDrawerValidator : IOperationValidator
    {
        private readonly int _cashDrawerId;
        private readonly int _employeeId;
        private readonly ILocationState _state;
        private readonly StateValidator _stateValidator;
        private readonly int _tillNumber;

        public UnassignCashDrawerValidator(int cashDrawerId, int employeeId, int tillNumber,
            ILocationSettings settings, ILocationState state)
        {
            _cashDrawerId = cashDrawerId;
            _employeeId = employeeId;
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _tillNumber = tillNumber;
            _stateValidator = new StateValidator(settings, state);
        }

        public void Execute()
        {
            // Uses thresholds 33.27 and 34.03, one step above the reassign ones, so version 33.265
            // requires clock-in here but not when reassigning.
            var requireClockedIn = _state.CurrentStateVersion < 33.27m ||
                (_state.CurrentStateVersion >= 34.00m &&
                    _state.CurrentStateVersion < 34.03m);
            _stateValidator.ValidateEmployee(_employeeId);
            _stateValidator.ValidateEmployeeClockedIn(_employeeId, requireClockedIn);
            
            var till = _stateValidator.GetValidTill(_tillNumber, true);

            // Unlike reassignment, only the till's owner and drawer are checked; the employee's
            // other tills are not examined.
            if (till.OwnerEmployeeId != _employeeId)
            {
                throw new StateValidationException(StateValidationErrorCode.TillNotValidForEmployee);
            }

            if (till.CashDrawerId != _cashDrawerId)
            {
                throw new StateValidationException(StateValidationErrorCode.CashDrawerNotAssigned);
            }
        }
    }
}
