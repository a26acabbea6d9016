/*
 * Validates a request to unassign a cash drawer. The constructor stores the drawer id, employee
 * id, till number, state and location settings, and Validate passes them to a new
 * UnassignCashDrawerValidator and executes it. Process is a no-op, so validation is the handler's
 * only work.
 */
using Pos.Settings;
using Pos.State;
using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    internal class UnassignCashDrawerRequestHandler : RequestHandler
    {
        private readonly int _cashDrawerId;
        private readonly int _employeeId;
        private readonly ILocationSettings _locationSettings;
        private readonly IState _state;
        private readonly int _tillNumber;

        internal UnassignCashDrawerRequestHandler(
            int cashDrawerId, int employeeId, int tillNumber, IState state, ILocationSettings locationSettings)
        {
            _cashDrawerId = cashDrawerId;
            _employeeId = employeeId;
            _tillNumber = tillNumber;
            _state = state;
            _locationSettings = locationSettings;
        }

        protected override void Process()
        {
            // no-op
        }

        protected override void Validate()
        {
            // Location settings come before state here, the reverse of the constructor's order.
            var validator = new UnassignCashDrawerValidator(
                _cashDrawerId, _employeeId, _tillNumber, _locationSettings, _state);
            validator.Execute();
        }
    }
}
