/*
 * Replaces a party's contact method and contact data in state. Validate runs
 * SetPartyContactDataValidator with the party, employee and terminal ids, settings and state; the
 * contact values themselves are not passed to it. Process then overwrites both fields on the
 * party, storing the contact data string as given, even when it is null.
 */
using Pos.Ordering;
using Pos.Settings;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    internal class SetPartyContactDataEventProcessor : EventProcessor
    {
        private readonly string _contactData;
        private readonly ContactMethod _contactMethod;
        private readonly int _employeeId;
        private readonly long _partyId;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly int _terminalId;

        internal SetPartyContactDataEventProcessor(long partyId,
           int employeeId,
           int terminalId,
           ContactMethod contactMethod,
           string contactData,
           IState state,
           ILocationSettings settings)
        {
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _partyId = partyId;
            _employeeId = employeeId;
            _terminalId = terminalId;
            _contactMethod = contactMethod;
            _contactData = contactData;
            _settings = settings;
        }

        protected override void Process()
        {
            // Both fields are written together, so the method and data on the party always come
            // from the same event.
            var party = _state.Parties.GetById(_partyId);
            party.ContactMethod = _contactMethod;
            party.ContactData = _contactData;
        }

        protected override void Validate()
        {
            new SetPartyContactDataValidator(
               _partyId,
               _employeeId,
               _terminalId,
               _settings,
               _state).Execute();
        }
    }
}
