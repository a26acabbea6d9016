/*
 * Validates an order carried over from an earlier register day: it rejects closed orders and
 * partly paid orders, then runs the general order checks. Any failure is logged as critical and
 * its message is stored on the order, not thrown to the caller.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.Settings;

namespace Pos.State.Validation.Operations
{
    public class AddPreviousDaysRegisterOrderValidator : IOperationValidator
    {
        private readonly ILogger _logger;
        private readonly PersistedRegisterOrder _persistedOrder;
        private readonly ILocationSettings _locationSettings;


        public AddPreviousDaysRegisterOrderValidator(ILocationSettings locationSettings, PersistedRegisterOrder persistedOrder, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<AddPreviousDaysRegisterOrderValidator>();
            _persistedOrder = persistedOrder;
            _locationSettings = locationSettings;
        }


        public void Execute()
        {
            try
            {
                if (_persistedOrder.PersistedOrder.Closed)
                {
                    throw new OrderClosedException();
                }
                // Only non-deleted payments count. For example, one live payment with a balance of
                // 5 throws, while the same payment with a balance of 0 passes.
                if (_persistedOrder.PersistedOrder.Payments.Any(p => !p.Deleted) && _persistedOrder.PersistedOrder.Balance > 0)
                {
                    throw new PartialPaymentsNotAllowedException();
                }
                // Exceptions from these checks land in the same catch below.
                var orderValidator = new OrderValidator(_persistedOrder.PersistedOrder, OrderValidatorMode.Calculate, _locationSettings, false, null);
                orderValidator.Execute();
            }
            catch (Exception ex)
            {
                _logger.LogCritical($"Persisted order with ID {_persistedOrder.PersistedOrder?.Id} failed validation. {ex.Message}", ex);
                // Keeps the failure message with the order under a fixed key, so later code can
                // see why it failed.
                _persistedOrder.PersistedOrder.SetAdditionalDataValue("PersistedOrderErrors", ex.Message);
            }
        }
    }
}
