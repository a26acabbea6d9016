/*
 * Checks that an order item may be split into parts. After the terminal, employee and order
 * checks, the item must be a plain item that has been sent, is not voided and has not already been
 * split. The requested quantity must be at least 2.
 */
using System;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
    public class SplitOrderItemValidator : IOperationValidator
    {
        #region Members

        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly int _orderItemId;
        private readonly byte _quantity;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;

        #endregion


        #region Construction

        public SplitOrderItemValidator(int terminalId, int employeeId, long orderId, int orderItemId, byte quantity, ILocationSettings settings, ILocationState state)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _orderItemId = orderItemId;
            _quantity = quantity;
            _stateValidator = StateValidatorFactory.Create (settings, state);
        }

        #endregion


        #region IOperationValidator Implementation

        public void Execute()
        {
            _stateValidator.ValidateTerminal (_terminalId);
            _stateValidator.ValidateEmployee (_employeeId);
            _stateValidator.ValidateEmployeeClockedIn (_employeeId, true);
            _stateValidator.ValidateOrder (_orderId);

            // check various conditions

            _stateValidator.ValidateEmployeeCanModifyOrder (_employeeId, _orderId);

            // The item checks run before the quantity check, so a voided item requested with
            // quantity 1 reports OrderItemIsVoided, not InvalidSplitDenominator.
            OrderItem orderItem = _stateValidator.GetValidOrderItem (_orderId, _orderItemId);

            if (orderItem.Type != OrderEntryType.Item)
            {
                throw new StateValidationException (StateValidationErrorCode.InvalidItemType);
            }

            if (!orderItem.Sent)
            {
                throw new StateValidationException (StateValidationErrorCode.OrderItemNotSent);
            }

            if (orderItem.Voided)
            {
                throw new StateValidationException (StateValidationErrorCode.OrderItemIsVoided);
            }

            // A nonzero SplitItemId or a Denominator above 1 marks an item that is already a split
            // part; for example, an item with Denominator 2 is rejected.
            if ((orderItem.SplitItemId > 0) || (orderItem.Denominator > 1))
            {
                throw new StateValidationException (StateValidationErrorCode.InvalidOrderItemForSplit);
            }

            // quantity is a byte, so it ranges from 0 to 255; 0 and 1 are rejected, and 2 through
            // 255 pass.
            if (_quantity < 2)
            {
                throw new StateValidationException (StateValidationErrorCode.InvalidSplitDenominator);
            }
        }

        #endregion
    }
}
