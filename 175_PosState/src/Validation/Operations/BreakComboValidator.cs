/*
 * Checks that a combo order item can be broken apart. After the terminal, employee and order
 * checks, the item must exist on the order, be of composite type in the location settings, and not
 * yet be sent.
 */
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Validation.Operations
{
    public class BreakComboValidator : IOperationValidator
    {
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly int _orderItemId;
        private readonly ILocationSettings _settings;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;

        public BreakComboValidator(int terminalId, int employeeId, long orderId, int orderItemId, ILocationSettings settings, ILocationState state)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _orderItemId = orderItemId;
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _stateValidator = StateValidatorFactory.Create(settings, state);
        }

        public void Execute()
        {
            _stateValidator.ValidateTerminal(_terminalId);
            _stateValidator.ValidateEmployee(_employeeId);
            _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
            _stateValidator.ValidateOrder(_orderId);
            _stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);

            var orderItem = _stateValidator.GetValidOrderItem(_orderId, _orderItemId);

            // The item type comes from the settings entry keyed by the order item's ItemId, not
            // from the order item itself; the sent check runs only after the type check passes.
            if (_settings.Items[orderItem.ItemId].ItemType != ItemType.Composite)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidItemType);
            }

            if (orderItem.Sent)
            {
                throw new StateValidationException(StateValidationErrorCode.OrderItemSent);
            }
        }
    }
}
