/*
 * Assigns a cash drawer to a till for an employee. Validate only runs the supplied validator, if
 * there is one. Process looks up the till by number. When the caller reports that the till does
 * not exist, it creates and registers one with owner, starting bank and assigned time, and records
 * its number on the employee. Otherwise it moves the existing till to the drawer. If the till then
 * reports a drawer assignment, that drawer's state is pointed at the till. The constructor accepts
 * its arguments without null checks.
 */
using System;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing
{
    public class AssignCashDrawerEventProcessor : EventProcessor
    {
        private readonly int _cashDrawerId;
        private readonly DateTime _creationDateTime;
        private readonly int _employeeId;
        private readonly Settings.ILocationSettings _settings;
        private readonly decimal _startingBank;
        private readonly ILocationState _state;
        private readonly bool _tillExists;
        private readonly int _tillNumber;
        private readonly IOperationValidator _validator;

        public AssignCashDrawerEventProcessor(int employeeId, int cashDrawerId, DateTime creationDateTime, decimal startingBank, IState state, Settings.ILocationSettings settings, IOperationValidator validator, int tillNumber, bool tillExists)
        {
            _employeeId = employeeId;
            _startingBank = startingBank;
            _cashDrawerId = cashDrawerId;
            _creationDateTime = creationDateTime;
            _state = state;
            _settings = settings;
            _validator = validator;
            _tillNumber = tillNumber;
            _tillExists = tillExists;
        }

        private void InitializeNonVirtualTill(Till till)
        {
            // The drawer state must exist for the drawer id; a missing one throws
            // InvalidCashDrawerException.
            var cashDrawerState = _state.GetCashDrawerState(_cashDrawerId);

            if (cashDrawerState == null)
            {
                throw new InvalidCashDrawerException();
            }

            cashDrawerState.TillNumber = _tillNumber;
            cashDrawerState.CurrentTill = till;
        }

        protected override void Process()
        {
            var employeeState = _state.GetEmployeeState(_employeeId);

            // This lookup is used as is when _tillExists is true and is replaced when it is false.
            var till = _state.Tills.GetByNumber(_tillNumber);

            if (!_tillExists)
            {
                // SelfBanking comes from the employee's current shift, so creating a till needs
                // the employee to have a current shift.
                till = new Till(
                    _tillNumber,
                    _cashDrawerId,
                    _settings.Tenders.GetCashTenderId(),
                    employeeState.Shifts.CurrentShift.SelfBanking
                );

                _state.Tills.Add(till.Number, till);

                // Below state version 40.0030 an employee keeps one till number: with [3] on
                // record, assigning till 5 gives [5] under 40.0020 but [3, 5] under 40.0030.
                if (_state.CurrentStateVersion < 40.0030m)
                {
                    employeeState.TillNumbers.Clear();
                    employeeState.TillNumbers.Add(_tillNumber);
                }
                else
                {
                    employeeState.TillNumbers.Add(_tillNumber);
                }

                till.OwnerEmployeeId = _employeeId;
                till.StartingBank = _startingBank;
                till.AssignedTime = _creationDateTime;
            }
            else
            {
                // For an existing till only the drawer id changes; owner, starting bank and
                // assigned time stay as they were.
                till.CashDrawerId = _cashDrawerId;
            }

            if (till.IsAssignedToCashDrawer)
            {
                InitializeNonVirtualTill(till);
            }
        }

        protected override void Validate()
        {
            // A null validator means no validation is run.
            _validator?.Execute();
        }
    }
}
