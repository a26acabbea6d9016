/*
 * Checks that a shift to be deleted exists among the employee's shifts in the state.
 */
using System;
using Pos.State.Exceptions;

namespace Pos.State.Validation.Operations
{
    public class DeleteShiftValidator : IOperationValidator
    {
        private readonly int _employeeId;
        private readonly Guid _shiftId;
        private readonly IState _state;

        public DeleteShiftValidator(Guid shiftId, int employeeId, IState state)
        {
            _shiftId = shiftId;
            _employeeId = employeeId;
            _state = state ?? throw new ArgumentNullException(nameof(state));
        }
        public void Execute()
        {
            // An employee with no state throws InvalidEmployeeException before the shift is looked
            // up; a missing shift throws InvalidShiftException.
            if (((_state.GetEmployeeState(_employeeId) ?? throw new InvalidEmployeeException()).Shifts.GetById(_shiftId) == null))
            {
                throw new InvalidShiftException();
            }
        }
    }
}
