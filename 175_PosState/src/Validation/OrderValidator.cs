using Pos.Settings;
using Pos.State.Ordering;
using Syrator.Collections.Generic;

namespace Pos.State.Validation
{
    /// <summary>
    /// Checks an order against the location settings before it is taken into state: its terminal
    /// and owner (skipped for system orders) and its items; in Full mode also the tenders of its
    /// payments. The first failure throws a <see cref="StateValidationException"/>.
    /// </summary>
    public class OrderValidator
    {
        private readonly Order _order;
        private readonly OrderValidatorMode _mode;
        private readonly ILocationSettings _settings;
        private readonly bool _isSystem;
        private readonly ILocationState _state;

        public OrderValidator(Order order, OrderValidatorMode mode, ILocationSettings settings, bool isSystem = false, ILocationState state = null)
        {
            _order = order;
            _mode = mode;
            _settings = settings;
            _isSystem = isSystem;
            _state = state;
        }

        public void Execute()
        {
            if (!_isSystem)
            {
                if (_settings.Terminals.GetById(_order.TerminalId) == null)
                    throw new StateValidationException(StateValidationErrorCode.TerminalNotFound);
                if (_settings.Employees.GetById(_order.OwnerId) == null)
                    throw new StateValidationException(StateValidationErrorCode.EmployeeNotFound);
            }

            foreach (OrderItem item in _order.Entries.GetItems(GetItemOptions.Active))
            {
                if (_settings.Items.GetById(item.ItemId) == null)
                    throw new StateValidationException(StateValidationErrorCode.InvalidItem);
            }

            if (_mode == OrderValidatorMode.Full)
            {
                foreach (IPayment payment in _order.GetActivePayments())
                {
                    if (_settings.Tenders.GetById(payment.TenderId) == null)
                        throw new StateValidationException(StateValidationErrorCode.TenderNotFound);
                }
            }
        }
    }
}
