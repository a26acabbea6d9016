/*
 * Detaches a cash drawer from a till. Validate runs UnassignCashDrawerValidator with the drawer,
 * employee and till ids. Process clears the till link on the drawer state, zeroes the till's
 * CashDrawerId, and stores _cashDrawerId as the till's MostRecentCashDrawerId.
 */
using Pos.Settings;
using Pos.State.Validation.Operations;


namespace Pos.State.Processing
{
    internal class UnassignCashDrawerEventProcessor : EventProcessor
    {
        private readonly int _cashDrawerId;
        private readonly int _employeeId;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly int _tillNumber;

        internal UnassignCashDrawerEventProcessor(int cashDrawerId, int employeeId, int tillNumber, IState state, ILocationSettings settings)
        {
            _cashDrawerId = cashDrawerId;
            _employeeId = employeeId;
            _tillNumber = tillNumber;
            _state = state;
            _settings = settings;
        }

        protected override void Process()
        {
            var till = ((ILocationState)_state).Tills[_tillNumber];
            // The drawer state is found through till.CashDrawerId, not _cashDrawerId. It must be
            // read before that field is zeroed below.
            var cashDrawerState = ((ILocationState)_state).GetCashDrawerState(till.CashDrawerId);
            cashDrawerState.TillNumber = 0;
            cashDrawerState.CurrentTill = null;

            till.CashDrawerId = 0;
            till.MostRecentCashDrawerId = _cashDrawerId;
        }

        protected override void Validate()
        {
            new UnassignCashDrawerValidator(_cashDrawerId, _employeeId, _tillNumber, _settings, (ILocationState) _state).Execute();
        }
    }
}
