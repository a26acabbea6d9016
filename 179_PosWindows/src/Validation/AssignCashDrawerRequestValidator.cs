/*
 * Checks a cash drawer assignment for an employee and throws on the first failure. First the state
 * checks the drawer assignment itself. The employee must then exist, not be deleted, not be
 * terminated, be clocked in and not be on break. A request with drawer id 0 fails when the current
 * shift does not allow self banking. The clock-in and break failures carry the employee id as
 * exception data.
 */
using Syrator.Core;
using Pos.InStoreClientService.Message;
using Pos.State.Validation;
using System;

namespace Pos.Windows.Validation
{
    public class AssignCashDrawerRequestValidator
    {
        private readonly AssignCashDrawerRequest _request;
        private readonly State.IState _state;

        public AssignCashDrawerRequestValidator(AssignCashDrawerRequest request, State.IState state)
        {
            _request = request;
            _state = state;
        }

        public void Validate()
        {
            _state.VerifyDrawerAssignmentValid(_request.CashDrawerId, false, _request.NewEmployeeId, _request.CashDrawersTerminalId);

            var employee = _state.GetEmployee(_request.NewEmployeeId);

            // A deleted employee is reported the same way as a missing one.
            if (employee == null || employee.IsDeleted)
            {
                throw new StateValidationException(StateValidationErrorCode.EmployeeNotFound);
            }

            if (employee.Terminated)
            {
                throw new StateValidationException(StateValidationErrorCode.EmployeeTerminated);
            }

            var employeeState = _state.GetEmployeeState(_request.NewEmployeeId);
            // The current shift is read from the employee's state and decides both the clock-in
            // and the break checks.
            var employeeShift = employeeState.Shifts.CurrentShift;
            // Key under which the failing employee id is stored on the exception.
            const string employeeIdPropName = "NewEmployeeId";
            if (employeeShift == null)
            {
                var ex = new StateValidationException(StateValidationErrorCode.EmployeeNotClockedIn);
                ex.AddData(employeeIdPropName, _request.NewEmployeeId.ToString());
                throw ex;
            }

            if (employeeShift.CurrentBreak != null)
            {
                var ex = new StateValidationException(StateValidationErrorCode.EmployeeOnBreak);
                ex.AddData(employeeIdPropName, _request.NewEmployeeId.ToString());
                throw ex;
            }

            // If shift doesn't allow self banking and we need to assign a drawer 
            if (!employeeShift.SelfBanking && _request.CashDrawerId == 0)
            {
                throw new InvalidOperationException("Self Banking required");
            }
        }
    }
}
