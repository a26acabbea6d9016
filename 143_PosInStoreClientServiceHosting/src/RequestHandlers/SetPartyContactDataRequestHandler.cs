/*
 * Validates a request to set a party's contact data. The constructor stores the party, employee,
 * terminal, state and location settings, and Validate builds a SetPartyContactDataValidator from
 * them and executes it. Only Validate is overridden here.
 */
using Pos.Settings;
using Pos.State;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    internal class SetPartyContactDataRequestHandler : RequestHandler
    {
        private readonly int _employeeId;
        private readonly ILocationSettings _locationSettings;
        private readonly long _partyId;
        private readonly IState _state;
        private readonly int _terminalId;

        internal SetPartyContactDataRequestHandler(
            long partyId, int employeeId, int terminalId, IState state, ILocationSettings locationSettings)
        {
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _partyId = partyId;
            _employeeId = employeeId;
            _terminalId = terminalId;
            _locationSettings = locationSettings;
        }

        protected override void Validate()
        {
            // A fresh validator is built on each call. Its arguments put location settings before
            // state, the reverse of this class's constructor.
            var validator = new SetPartyContactDataValidator(
                _partyId, _employeeId, _terminalId, _locationSettings, _state);
            validator.Execute();
        }
    }
}
