
/*
 * Checks an order-send request only when the state version is 35.0280 or later; on older versions
 * Execute accepts every request.
 */
namespace Pos.State.Validation.Operations
{
    public class OrderSendValidator : IOperationValidator
    {
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly IState _state;
        private readonly IStateValidator _stateValidator;

        public OrderSendValidator(long orderId, int employeeId, IStateValidator stateValidator, IState state)
        {
            _orderId = orderId;
            _employeeId = employeeId;
            _stateValidator = stateValidator;
            _state = state;
        }

        public void Execute()
        {
            if (_state.CurrentStateVersion >= 35.0280m)
            {
                // An employee id of 0 skips the employee checks, but the order and its party are
                // still validated.
                if (_employeeId != 0)
                {
                    _stateValidator.ValidateEmployee(_employeeId);
                    _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
                }

                var order = _stateValidator.GetValidOrder(_orderId);

                _stateValidator.ValidateParty(order.PartyId);
            }
        }
    }
}
