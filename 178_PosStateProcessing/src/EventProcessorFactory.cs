/*
 * Builds the processor object for each kind of state event and hands it the shared state, location
 * settings and operation validator factory given to this factory. Some processors are constructed
 * directly. Some receive a validator that is created here from the event's ids. Several are built
 * through a small private service provider, which fills their remaining constructor parameters by
 * dependency injection. For bump, unbump and kitchen-order recall events, the event's Version
 * picks between two processor implementations.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Processing.EventProcessors;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing {
    /// <summary>
    /// Creates an EventProcessor needed to process an IEvent.
    /// </summary>
    public class EventProcessorFactory : IEventProcessorFactory {
        private readonly ILocationSettings _locationSettings;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        private readonly IState _state;
        /// <summary>
        /// Holds only the state, settings, validator factory and a shift audit generator, and is
        /// read only by the ActivatorUtilities calls below.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public EventProcessorFactory(IState state, ILocationSettings locationSettings, IOperationValidatorFactory operationValidatorFactory) {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
            _operationValidatorFactory
                = operationValidatorFactory ?? throw new ArgumentNullException(nameof(operationValidatorFactory));
            // AddSingleton with an instance registers it under the field's declared type (IState,
            // ILocationSettings, IOperationValidatorFactory), so injected constructors asking for
            // those interfaces receive these exact objects. The provider creates the audit
            // generator once, and every processor this factory resolves shares it.
            _serviceProvider = new ServiceCollection()
                .AddSingleton(_state)
                .AddSingleton(_locationSettings)
                .AddSingleton(_operationValidatorFactory)
                .AddSingleton<IShiftEditAuditGenerator, ShiftEditAuditGenerator>()
                .BuildServiceProvider();
        }

        /// <summary>
        /// The logger factory is supplied by the caller on each call; it is not registered in the
        /// service provider.
        /// </summary>
        public IEventProcessor CreateAddPreviousDaysKitchenOrdersEventProcessor(AddPreviousDaysKitchenOrdersEvent stateEvent, ILoggerFactory loggerFactory) {
            if (stateEvent == null) {
                throw new ArgumentNullException(nameof(stateEvent));
            }
            return new AddPreviousDaysKitchenOrderProcessor(stateEvent, _state, _locationSettings, loggerFactory);
        }

        public IEventProcessor CreateAddPreviousDaysRegisterOrdersEventProcessor(AddPreviousDaysRegisterOrderEvent stateEvent, ILoggerFactory loggerFactory) {
            if (stateEvent == null) {
                throw new ArgumentNullException(nameof(stateEvent));
            }
            return new AddPreviousDaysRegisterOrderProcessor(stateEvent, _state, _operationValidatorFactory, loggerFactory);
        }

        /// <summary>
        /// The calling StateProcessor is passed straight through, since the service provider has no
        /// registration for it.
        /// </summary>
        public IEventProcessor CreateAddOrderDepositEventProcessor(AddOrderDepositEvent @event, StateProcessor stateProcessor) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }
            return new AddOrderDepositEventProcessor(@event, _locationSettings, _state, stateProcessor);
        }

        public IEventProcessorWithEventArgs<ShiftAddedEventArgs> CreateAddShiftEventProcessor(AddShiftEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }
            // ActivatorUtilities picks the AddShiftEventProcessor constructor and fills its
            // parameters from the provider, using the event argument for the parameter of the
            // event's type. If a parameter is neither supplied nor registered, the call throws.
            return ActivatorUtilities.CreateInstance<AddShiftEventProcessor>(_serviceProvider, @event);
        }

        public IEventProcessor CreateAssignCashDrawerEventProcessor(
            int employeeId,
            int cashDrawerId,
            DateTime creationDateTime,
            decimal startingBank,
            int tillNumber,
            bool tillExists)
        {
            // The validator is built here from the employee id and till number and passed in
            // ready-made; cashDrawerId, startingBank and the remaining values go only to the
            // processor.
            var operationValidator = _operationValidatorFactory.CreateAssignCashDrawerValidator(employeeId, tillNumber);
            return new AssignCashDrawerEventProcessor(employeeId, cashDrawerId, creationDateTime, startingBank, _state, _locationSettings, operationValidator, tillNumber, tillExists);
        }

        public IEventProcessor CreateBusinessDateEventProcessor(BusinessDateEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }

            return ActivatorUtilities.CreateInstance<BusinessDateEventProcessor>(_serviceProvider, @event);
        }

        public IEventProcessor CreateCombineOrdersEventProcessor(CombineOrdersEvent @event, StateProcessor stateProcessor, decimal stateVersion) {
            // The validator gets both the target OrderId and the event's SourceOrderId, while the
            // processor also receives the calling StateProcessor and stateVersion.
            var validator = _operationValidatorFactory.CreateCombineOrdersValidator(@event.OrderId, @event.SourceOrderId);
            return new CombineOrdersEventProcessor(@event, _locationSettings, validator, _state, stateProcessor, stateVersion);
        }

        public IEventProcessorWithEventArgs<ItemBumpedEventArgs> CreateBumpItemEventProcessor(BumpItemEvent @event, ILoggerFactory loggerFactory) {
            // Version selects the processor. Values from 38.1010 up to but excluding 39.0000, or
            // 39.0040 and above, use BumpItemEventProcessor with logging. Anything else, for
            // example 39.0020 or 37.5, uses BumpItemEventPre51Processor, which takes no logger.
            // Because && binds tighter than ||, the test reads as (range) || (lower bound).
            if (@event.Version >= 38.1010m && @event.Version < 39.0000m
                || @event.Version >= 39.0040m) {
                return new BumpItemEventProcessor(@event, _locationSettings, _state, loggerFactory);
            }

            return new BumpItemEventPre51Processor(@event, _locationSettings, _state);
        }

        public IEventProcessorWithEventArgs<OrderBumpedEventArgs> CreateBumpOrderEventProcessor(BumpOrderEvent @event, ILoggerFactory loggerFactory) {
            // Same version split as for bump item, choosing between the logging order processor
            // and BumpOrderEventPre51Processor.
            if (@event.Version >= 38.1010m && @event.Version < 39.0000m
                || @event.Version >= 39.0040m) {
                return new BumpOrderEventProcessor(@event, _locationSettings, _state, loggerFactory);
            }

            return new BumpOrderEventPre51Processor(@event, _locationSettings, _state);
        }



        public IEventProcessorWithEventArgs<ClockedInEventArgs> CreateClockInEventProcessor(ClockInEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }

            return ActivatorUtilities.CreateInstance<ClockInEventProcessor>(_serviceProvider, @event);
        }

        public IEventProcessorWithEventArgs<ClockedOutEventArgs> CreateClockOutEventProcessor(ClockOutEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }

            return ActivatorUtilities.CreateInstance<ClockOutEventProcessor>(_serviceProvider, @event);
        }

        public IEventProcessorWithEventArgs<ShiftDeletedEventArgs> CreateDeleteShiftEventProcessor(DeleteShiftEvent @event) {

            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }
            // DeleteShiftEventProcessor needs the state, location settings, validator factory and
            // IShiftEditAuditGenerator, all registered in the provider built in the constructor,
            // plus the event passed here.
            return ActivatorUtilities.CreateInstance<DeleteShiftEventProcessor>(_serviceProvider, @event);
        }


        public IEventProcessor CreateOrderSendEventProcessor(long orderId, int employeeId, int destinationId) {
            // The validator is tied to orderId and employeeId; employeeId goes nowhere else, while
            // destinationId goes only to the processor.
            var validator = _operationValidatorFactory.CreateOrderSendValidator(orderId, employeeId);
            return new OrderSendEventProcessor(orderId, destinationId, _state, _locationSettings, validator);
        }

        public IEventProcessor CreateReassignCashDrawerEventProcessor(
            int cashDrawerId,
            int originalEmployeeId,
            int newEmployeeId,
            int tillNumber)
        {
            // All four ids go to the validator, but cashDrawerId is not passed on, so the
            // processor works only from the two employee ids and the till number.
            var operationValidator = _operationValidatorFactory.CreateReassignCashDrawerValidator(cashDrawerId, originalEmployeeId, newEmployeeId, tillNumber);
            return new ReassignCashDrawerEventProcessor(originalEmployeeId, newEmployeeId, tillNumber, operationValidator, _state);
        }


        public IEventProcessorWithEventArgsList<KitchenOrderRecalledEventArgs> CreateRecallKitchenOrderEventProcessor(RecallKitchenOrderEvent @event, ILoggerFactory loggerFactory) {

            // Same version split as the bump factories; the older
            // RecallKitchenOrderEventPre51Processor is given only the event and the state.
            if (@event.Version >= 38.1010m && @event.Version < 39.0000m
                || @event.Version >= 39.0040m) {
                return new RecallKitchenOrderEventProcessor(@event, _locationSettings, _state, loggerFactory);
            }

            return new RecallKitchenOrderEventPre51Processor(@event, _state);
        }


        public IEventProcessor CreateRerouteKitchenDisplayEventProcessor(RerouteKitchenDisplayEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }

            return ActivatorUtilities.CreateInstance<RerouteKitchenDisplayEventProcessor>(_serviceProvider, @event);
        }

        /// <summary>
        /// Same version split again, choosing between the logging unbump processor and
        /// UnBumpItemEventPre51Processor.
        /// </summary>
        public IEventProcessorWithEventArgs<ItemUnbumpedEventArgs> CreateUnBumpItemEventProcessor(UnBumpItemEvent @event, ILoggerFactory loggerFactory) {
            if (@event.Version >= 38.1010m && @event.Version < 39.0000m
                || @event.Version >= 39.0040m) {
                return new UnBumpItemEventProcessor(@event, _locationSettings, _state, loggerFactory);
            }

            return new UnBumpItemEventPre51Processor(@event, _locationSettings, _state);
        }

        public IEventProcessorWithEventArgs<ShiftUpdatedEventArgs> CreateUpdateShiftEventProcessor(UpdateShiftEvent @event) {
            if (@event == null) {
                throw new ArgumentNullException(nameof(@event));
            }

            return ActivatorUtilities.CreateInstance<UpdateShiftEventProcessor>(_serviceProvider, @event);
        }
    }
}
