using Pos.State.Exceptions;
using Pos.Settings;

namespace Pos.State.Validation.Operations
{
    /// <summary>
    ///     Class containing the logic to validate the AddOrderDeposit process.
    /// </summary>
    public class AddOrderDepositValidator : IOperationValidator
    {
        private readonly decimal _orderBalance;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly int _tenderId;
        private readonly int _tillNumber;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="orderBalance">The current balance on the order</param>
        /// <param name="tenderId">The tender ID being added as a deposit</param>
        /// <param name="tillNumber">The current till number of the employee</param>
        /// <param name="state">The current state</param>
        /// <param name="settings">The current location settings</param>
        public AddOrderDepositValidator(decimal orderBalance, int tenderId, int tillNumber, IState state,
            ILocationSettings settings)
        {
            _orderBalance = orderBalance;
            _settings = settings;
            _state = state;
            _tenderId = tenderId;
            _tillNumber = tillNumber;
        }

        /// <summary>
        ///     Executes teh AddOrderDeposit validation steps
        /// </summary>
        /// <exception cref="InvalidTenderException">Thrown if the tender does not exist</exception>
        /// <exception cref="InsufficientSecurityPermissionsException">
        ///     Thrown if the employee does not have permission to perform the action
        /// </exception>
        /// <exception cref="NoBalanceDueException">Thrown if the order has no balance due</exception>
        public void Execute()
        {
            // A null lookup result is handled by the deleted check below, not here.
            var tender = _settings.Tenders.GetById(_tenderId);

            // Validate employee can apply payments
            _state.CanEmployeeApplyPayments(_state.CurrentEmployeeId, _state.CurrentTerminalId, _tillNumber);

            // Deleted tenders are treated the same as missing ones, before the active flag is
            // checked.
            if (tender == null || tender.IsDeleted)
            {
                throw new InvalidTenderException();
            }

            if (!tender.Active)
            {
                throw new TenderNotActiveException();
            }

            // The order has no balance due
            if (_orderBalance <= 0.0m)
            {
                throw new NoBalanceDueException();
            }
        }
    }
}
