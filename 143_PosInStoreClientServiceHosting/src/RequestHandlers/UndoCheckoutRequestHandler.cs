/*
 * Validates a request to undo a checkout. The constructor stores two terminal ids, the employee,
 * the till number, state and location settings, and Validate hands them to a new
 * UndoCheckoutValidator and executes it. Process is a no-op.
 */
using Pos.Settings;
using Pos.State;
using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    internal class UndoCheckoutRequestHandler : RequestHandler
    {
        private readonly int _employeeId;
        private readonly IState _state;
        private readonly ILocationSettings _locationSettings;
        private readonly int _terminalId;
        /// <summary>
        /// Kept separate from _terminalId; both ints go to the validator in this order, so swapping
        /// them would not be caught by the compiler.
        /// </summary>
        private readonly int _terminalIdForTill;
        private readonly int _tillNumber;

        internal UndoCheckoutRequestHandler(
            int terminalId,
            int terminalIdForTill,
            int employeeId,
            int tillNumber,
            IState state,
            ILocationSettings locationSettings)
        {
            _terminalId = terminalId;
            _terminalIdForTill = terminalIdForTill;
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
            // The arguments follow the constructor's order except that location settings come
            // before state.
            var validator = new UndoCheckoutValidator(
                _terminalId, _terminalIdForTill, _employeeId, _tillNumber, _locationSettings, _state);
            validator.Execute();
        }
    }
}
