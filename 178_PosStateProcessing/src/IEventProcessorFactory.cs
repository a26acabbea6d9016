/*
 * Creates event processors for cash drawers, shifts, clock-in and clock-out, business dates, order
 * deposits, combining orders, sends, kitchen display actions and previous days' orders. Some
 * creators take plain values instead of an event object, and some also need the StateProcessor or
 * an ILoggerFactory. Shift, clock and bump or unbump creators return IEventProcessorWithEventArgs,
 * so the caller can read an EventArgs from the processor. The recall creator returns a list of
 * them instead.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.State.Events;

namespace Pos.State.Processing
{
    public interface IEventProcessorFactory
    {
        IEventProcessor CreateAssignCashDrawerEventProcessor(
            int employeeId, 
            int cashDrawerId,
            DateTime creationDateTime,
            decimal startingBank, 
            int tillNumber,
            bool tillExists);

        IEventProcessor CreateReassignCashDrawerEventProcessor(
            int cashDrawerId,
            int originalEmployeeId,
            int newEmployeeId,
            int tillNumber);

        IEventProcessorWithEventArgs<ShiftAddedEventArgs> CreateAddShiftEventProcessor(AddShiftEvent @event);

        IEventProcessorWithEventArgs<ShiftDeletedEventArgs> CreateDeleteShiftEventProcessor(DeleteShiftEvent @event);

        IEventProcessorWithEventArgs<ShiftUpdatedEventArgs> CreateUpdateShiftEventProcessor(UpdateShiftEvent @event);

        IEventProcessorWithEventArgs<ClockedInEventArgs> CreateClockInEventProcessor(ClockInEvent @event);

        IEventProcessorWithEventArgs<ClockedOutEventArgs> CreateClockOutEventProcessor(ClockOutEvent @event);

        IEventProcessor CreateBusinessDateEventProcessor(BusinessDateEvent @event);

        /// <summary>
        /// Only the deposit and combine creators receive the StateProcessor itself, and only
        /// combine also takes a stateVersion.
        /// </summary>
        IEventProcessor CreateAddOrderDepositEventProcessor(AddOrderDepositEvent @event, StateProcessor stateProcessor);

        IEventProcessor CreateCombineOrdersEventProcessor(CombineOrdersEvent @event, StateProcessor stateProcessor, decimal stateVersion);
        /// <summary>
        /// Like both cash drawer creators, this takes plain ids instead of an event object.
        /// </summary>
        IEventProcessor CreateOrderSendEventProcessor(long orderId, int employeeId, int destinationId);

        /// <summary>
        /// A list type is used here because one recall can produce several
        /// KitchenOrderRecalledEventArgs.
        /// </summary>
        IEventProcessorWithEventArgsList<KitchenOrderRecalledEventArgs> CreateRecallKitchenOrderEventProcessor(RecallKitchenOrderEvent @event, ILoggerFactory loggerFactory);
        IEventProcessor CreateRerouteKitchenDisplayEventProcessor(RerouteKitchenDisplayEvent @event);

        IEventProcessorWithEventArgs<ItemBumpedEventArgs> CreateBumpItemEventProcessor(BumpItemEvent @event, ILoggerFactory loggerFactory);
        IEventProcessorWithEventArgs<ItemUnbumpedEventArgs> CreateUnBumpItemEventProcessor(UnBumpItemEvent @event, ILoggerFactory loggerFactory);
        IEventProcessorWithEventArgs<OrderBumpedEventArgs> CreateBumpOrderEventProcessor(BumpOrderEvent @event, ILoggerFactory loggerFactory);

        IEventProcessor CreateAddPreviousDaysKitchenOrdersEventProcessor(AddPreviousDaysKitchenOrdersEvent addPreviousDaysKitchenOrderEvent, ILoggerFactory loggerFactory);

        IEventProcessor CreateAddPreviousDaysRegisterOrdersEventProcessor(AddPreviousDaysRegisterOrderEvent addPreviousDaysRegisterOrderEvent, ILoggerFactory loggerFactory);
    }
}
