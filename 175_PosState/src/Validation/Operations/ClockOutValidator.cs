/*
 * Decides whether an employee may clock out: the employee must have state and hold no till, and in
 * some state versions must not still be logged in on another terminal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Exceptions;
using Pos.State.Exceptions;

namespace Pos.State.Validation.Operations
{
    public class ClockOutValidator : IOperationValidator
    {
        private readonly int _currentTerminalId;
        private readonly IEmployeeInformationProvider _employeeInformationProvider;
        private readonly int _employeeId;
        private readonly IEnumerable<int> _loggedInTerminalIds;
        private readonly IState _state;
        private readonly bool _isAutoClockOut;

        public ClockOutValidator(int employeeId, IEmployeeInformationProvider employeeInformationProvider, int currentTerminalId, IEnumerable<int> loggedInTerminalIds, IState state, bool isAutoClockOut = false)
        {
            _employeeId = employeeId;
            _employeeInformationProvider = employeeInformationProvider;
            _currentTerminalId = currentTerminalId;
            _loggedInTerminalIds = loggedInTerminalIds;
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _isAutoClockOut = isAutoClockOut;
        }
        
        public void Execute()
        {
            // A missing employee state throws InvalidEmployeeException; any non-zero till number
            // means a till is still held, so NeedToCheckoutFirstException is thrown.
            if ((_state.GetEmployeeState(_employeeId) ?? throw new InvalidEmployeeException()).TillNumbers.Any(tn => tn != 0))
            {
                throw new NeedToCheckoutFirstException();
            }

            // The terminal check runs for versions 36.0580 to below 37.0000 and 37.0210 to below
            // 38.0000, and from 38.0100 only when this is not an automatic clock-out. For example,
            // 37.1 checks even an auto clock-out, while 38.0050 never checks.
            if (
                (_state.CurrentStateVersion >= 36.0580m && _state.CurrentStateVersion < 37.0000m) ||
                ((_state.CurrentStateVersion >= 37.0210m && _state.CurrentStateVersion < 38.0000m) || (_state.CurrentStateVersion >= 38.0100m && !_isAutoClockOut))
            )
            {
                ValidateEmployeeNotLoggedInToOtherTerminals();
            }
        }

        /// <summary>
        /// A null terminal list skips the check; otherwise it fails only when the job allows
        /// logging into multiple registers and some listed terminal differs from the current one.
        /// </summary>
        public void ValidateEmployeeNotLoggedInToOtherTerminals()
        {
            if (_loggedInTerminalIds == null)
            {
                return;
            }

            var employeeJob = _employeeInformationProvider.GetJob();
            
            if (employeeJob.CanLogIntoMultipleRegistersAtTheSameTime && _loggedInTerminalIds.Any(i => i != _currentTerminalId))
            {
                throw new StateValidationException(StateValidationErrorCode.EmployeeStillLoggedIn);
            }
        }
    }
}
