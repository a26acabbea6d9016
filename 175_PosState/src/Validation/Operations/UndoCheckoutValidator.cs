/*
 * Checks that a till's checkout can be undone. The till must be checked out. For a private till,
 * the owner must be clocked in and must not already hold a conflicting cash drawer or till, with
 * the exact rule chosen by the state version. Any cash drawer the till is assigned to must not
 * already hold a till.
 */
using Pos.Settings;
using Pos.State.TillManagement;

namespace Pos.State.Validation.Operations
{
    public class UndoCheckoutValidator : IOperationValidator
    {
        #region Members

        private readonly int _employeeId;
        private readonly ILocationState _state;
        private readonly ILocationSettings _settings;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;
        private readonly int _tillNumber;
        private readonly int _terminalIdForTill;

        #endregion


        #region Construction

        public UndoCheckoutValidator (int terminalId, int terminalIdForTill, int employeeId, int tillNumber, ILocationSettings settings, ILocationState state)
        {
            _terminalId = terminalId;
            _terminalIdForTill = terminalIdForTill;
            _employeeId = employeeId;
            _tillNumber = tillNumber;
            _state = state;
            _settings = settings;
            _stateValidator = new StateValidator (settings, state);
        }
        #endregion


        #region IOperationValidator Implementation

        public void Execute()
        {
            _stateValidator.ValidateTerminal (_terminalId);
            _stateValidator.ValidateTerminalCanProcessPayments (_terminalId);
             _stateValidator.ValidateEmployeeClockedIn (_employeeId, true);
            
            Till till = _stateValidator.GetValidTill (_tillNumber, false);

            if (!till.CheckedOut)
            {
                throw new StateValidationException(StateValidationErrorCode.TillNotCheckedOut);
            }

            // Public tills skip every owner check in this block.
            if (!till.IsPublic)
            {
                _stateValidator.ValidateEmployeeClockedIn(till.OwnerEmployeeId, false);

                // Versions are compared as decimals. 40.0040 or above takes this branch, 40.0030
                // up to just below 40.0040 takes the next one, and older versions fall back to the
                // open-till check; for example, 40.0035 takes the middle branch.
                if (_state.CurrentStateVersion >= 40.0040m)
                {
                    // Only tills with a cash drawer are checked here. The check is made against
                    // _terminalIdForTill, which is validated first, not against the terminal
                    // making the request.
                    if(till.CashDrawerId != 0)
                    {
                        _stateValidator.ValidateTerminal(_terminalIdForTill);

                        if (TillHelper.IsEmployeeAssignedCashDrawerOnTerminal(till.OwnerEmployeeId, _terminalIdForTill, _state, _settings))
                        {
                            throw new StateValidationException(StateValidationErrorCode.EmployeeAlreadyHasCashDrawerOnTerminal);
                        }
                    }
                }
                else if (_state.CurrentStateVersion >= 40.0030m)
                {
                    // The same drawer check as above, but made against the requesting terminal and
                    // without validating _terminalIdForTill.
                    if (till.CashDrawerId != 0 && TillHelper.IsEmployeeAssignedCashDrawerOnTerminal(till.OwnerEmployeeId, _terminalId, _state, _settings))
                    {
                        throw new StateValidationException(StateValidationErrorCode.EmployeeAlreadyHasCashDrawerOnTerminal);
                    }
                }
                else
                {
                    // validate owner employee does not have open tills
                    EmployeeState ownerEmployeeState = _state.GetEmployeeState(till.OwnerEmployeeId);

                    // In this version range, any till already held by the owner blocks the undo.
                    if (ownerEmployeeState.TillNumbers.Count > 0)
                    {
                        throw new StateValidationException(StateValidationErrorCode.EmployeeAlreadyHasTill);
                    }
                }
            }

            // validate till is not in assigned to a cash drawer which contains a till
            if (till.IsAssignedToCashDrawer)
            {
                // This runs for public and private tills alike: a drawer whose state shows a
                // nonzero TillNumber already has a till, so the undo is rejected.
                if (_state.GetCashDrawerState(till.CashDrawerId).TillNumber != 0)
                {
                    throw new StateValidationException(StateValidationErrorCode.CashDrawerAlreadyAssigned);
                }
            }
        }
        #endregion
    }
}
