/*
 * Moves ownership of a till from one employee to another in location state, with validation
 * delegated to an injected operation validator.
 */
using Microsoft.Extensions.Logging;
using Pos.State.Events;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing {
    public class ReassignCashDrawerEventProcessor : EventProcessor {
        private readonly int _newEmployeeId;
        private readonly int _originalEmployeeId;
        private readonly ILocationState _state;
        private readonly int _tillNumber;
        private readonly IOperationValidator _validator;

        public ReassignCashDrawerEventProcessor(int originalEmployeeId, int newEmployeeId, int tillNumber,
            IOperationValidator validator,
            ILocationState state)
        {
            _newEmployeeId = newEmployeeId;
            _originalEmployeeId = originalEmployeeId;
            _tillNumber = tillNumber;
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _validator = Guard.ArgumentNotNull(validator, nameof(validator));
        }

        protected override void Process()
        {
            // The till is removed from the old owner, its owner id is switched, and then it is
            // added to the new owner, so after all three steps the till's owner and both
            // employees' TillNumbers agree.
            _state.GetEmployeeState(_originalEmployeeId).TillNumbers.Remove(_tillNumber);
            _state.Tills[_tillNumber].OwnerEmployeeId = _newEmployeeId;
            _state.GetEmployeeState(_newEmployeeId).TillNumbers.Add(_tillNumber);
        }

        protected override void Validate()
        {
            _validator.Execute();
        }
    }
}
