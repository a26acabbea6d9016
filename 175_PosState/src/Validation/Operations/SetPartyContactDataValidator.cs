/*
 * Checks that contact data may be set on a party. The party must always be valid, while the
 * employee and terminal checks run only when their ids are given.
 */
using Pos.Settings;
using Pos.State.Partying;
using Pos.Utilities;

namespace Pos.State.Validation.Operations
{
    #region SetPartyContactDataValidator

    public class SetPartyContactDataValidator : IOperationValidator
    {
        #region Members

        private readonly int _employeeId;
        private readonly long _partyId;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;

        #endregion


        #region Construction

        public SetPartyContactDataValidator(long partyId, int employeeId, int terminalId, ILocationSettings settings, ILocationState state)
        {
            Guard.ArgumentNotNull(state, nameof(state));

            _partyId = partyId;
            _employeeId = employeeId;
            _terminalId = terminalId;
            _stateValidator = StateValidatorFactory.Create(settings, state);
        }

        #endregion


        #region IOperationValidator Implementation

        public void Execute()
        {
            _stateValidator.ValidateParty(_partyId);

            // An employee id of 0 means no employee is involved, so both employee checks are
            // skipped.
            if (_employeeId != 0)
            {
                _stateValidator.ValidateEmployee(_employeeId);
                _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
            }

            // A terminal id of 0 likewise skips the terminal checks, including the check on
            // whether that terminal may modify orders.
            if (_terminalId != 0)
            {
                _stateValidator.ValidateTerminal(_terminalId);
                _stateValidator.ValidateTerminalCanModifyOrders(_terminalId);
            }
        }

        #endregion
    }

    #endregion
}
