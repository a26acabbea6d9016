/*
 * Builds operation validators bound to one state and one set of location settings, both supplied
 * once at construction and passed into the validators it creates. Each Create call returns a new
 * validator, so nothing is shared between calls except the state and settings objects. The send
 * and cash-drawer reassignment validators also get a StateValidator built directly over the same
 * state and settings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
    /// <summary>
    /// Create individual operation validators (DeleteShiftValidator, ClockInValidator, etc.)
    /// </summary>
    public class OperationValidatorFactory : IOperationValidatorFactory
    {
        private readonly ILocationSettings _locationSettings;
        private readonly IState _state;

        /// <summary>
        /// Null state or settings throws ArgumentNullException here, so validators made by this
        /// factory never receive a null state or settings from it.
        /// </summary>
        public OperationValidatorFactory(IState state, ILocationSettings locationSettings)
        {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
        }

        public IOperationValidator CreateAddOrderDepositValidator(decimal orderBalance, int tenderId, int tillNumber)
        {
            return new AddOrderDepositValidator(orderBalance, tenderId, tillNumber, _state,
                _locationSettings);
        }

        /// <summary>
        /// The logger factory is passed straight through; this validator is given the settings but
        /// not the state.
        /// </summary>
        public IOperationValidator CreatePreviousDaysRegisterOrderValidator(PersistedRegisterOrder persistedOrder, ILoggerFactory loggerFactory)
        {
            return new AddPreviousDaysRegisterOrderValidator(_locationSettings, persistedOrder, loggerFactory);
        }

        public IOperationValidator CreateAssignCashDrawerValidator(int employeeId, int tillNumber)
        {
            return new AssignCashDrawerValidator(tillNumber);
        }

        public IOperationValidator CreateClockInValidator(IEmployeeInformationProvider employeeInformationProvider)
        {
            return new ClockInValidator(employeeInformationProvider);
        }

        public IOperationValidator CreateClockOutValidator(int employeeId,
            IEmployeeInformationProvider employeeInformationProvider, int currentTerminalId,
            IEnumerable<int> loggedInTerminalIds, bool isAutoClockout = false)
        {
            // isAutoClockout defaults to false, which keeps the other-terminal check active on
            // versions from 38.0100.
            return new ClockOutValidator(employeeId, employeeInformationProvider, currentTerminalId, loggedInTerminalIds, _state, isAutoClockout);
        }

        public IOperationValidator CreateCombineOrdersValidator(long destinationOrderId, long sourceOrderId)
        {
            return new CombineOrdersValidator(destinationOrderId, sourceOrderId, _state);
        }

        public IOperationValidator CreateDeleteShiftValidator(Guid shiftId, int employeeId)
        {
            return new DeleteShiftValidator(shiftId, employeeId, _state);
        }

        public IOperationValidator CreateOrderSendValidator(long orderId, int employeeId)
        {
            // A new StateValidator is created per call over the factory's state and settings, and
            // the same state is passed alongside it.
            return new OrderSendValidator(orderId, employeeId, new StateValidator(_locationSettings, _state), _state);
        }

        public IOperationValidator CreateReassignCashDrawerValidator(int cashDrawerId, int originalEmployeeId,
            int newEmployeeId, int tillNumber)
        {
            return new ReassignCashDrawerValidator(cashDrawerId, originalEmployeeId, newEmployeeId, tillNumber,
                new StateValidator(_locationSettings,_state), _state, _locationSettings);
        }
    }
}
