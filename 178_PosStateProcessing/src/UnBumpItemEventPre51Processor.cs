/*
 * Un-bumps one item of a kitchen order without the StateEventProcessor base, branching on the
 * event's own Version. Process does every lookup itself and throws when one fails: the terminal,
 * the queue the terminal uses, the kitchen order and the item. It clears the order's bump time and
 * device, resets the item in one of two ways depending on the version, passes the item to
 * KitchenOrderHelper.CompleteKitchenItem, and stores ItemUnbumpedEventArgs in EventArgs. Validate
 * does nothing.
 */
using System;

using Pos.Exceptions;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Processing.Helpers;

namespace Pos.State.Processing
{
    public class UnBumpItemEventPre51Processor : EventProcessor, IEventProcessorWithEventArgs<ItemUnbumpedEventArgs>
    {
        private readonly UnBumpItemEvent _event;
        private readonly ILocationSettings _settings;
        private readonly IState _state;

        public ItemUnbumpedEventArgs EventArgs { get; private set; }

        private decimal CurrentStateVersion => _event.Version;

        public UnBumpItemEventPre51Processor(UnBumpItemEvent @event, ILocationSettings settings, IState state)
        {
            _event = @event;
            _settings = settings;
            _state = state;
        }

        protected override void Process()
        {
            var terminal = (KitchenTerminalState)_state.GetTerminalState(_event.TerminalId);
            if (terminal == null)
            {
                throw new InvalidTerminalException();
            }

            // The queue comes from the terminal's UseQueueId, not from the event.
            var queueState = ((ILocationState)_state).GetKitchenQueueState(terminal.UseQueueId);
            if (queueState == null)
            {
                throw new Pos.State.Exceptions.InvalidKitchenQueueException();
            }

            var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(_event.KitchenOrderId);
            if (kitchenOrder == null)
            {
                throw new Pos.State.Exceptions.InvalidKitchenOrderException(_event.KitchenOrderId);
            }

            // These run before the item lookup below. If the item is missing, the order's bump
            // fields are already cleared when the exception is thrown.
            kitchenOrder.BumpTime = DateTime.MinValue;
            kitchenOrder.BumpDeviceId = 0;
            
            Kitchen.KitchenOrderItem kitchenItem = kitchenOrder.Items.GetById(_event.OrderItemId);
            if (kitchenItem == null)
            {
                throw new Pos.State.Exceptions.InvalidKitchenOrderItemException();
            }

            // Example: 3.9005 goes through the helper. 3.80005 takes the manual reset without
            // IsRecalled, and 3.80050 takes the manual reset and also sets IsRecalled.
            if ((CurrentStateVersion >= 3.81010m && CurrentStateVersion < 3.90000m) || CurrentStateVersion >= 3.90010m)
            {
                KitchenOrderHelper.SetKitchenOrderItemToRecalled(kitchenItem, false);
            }
            else
            {
                kitchenItem.BumpDeviceId = 0;
                kitchenItem.BumpTime = DateTime.MinValue;
                kitchenItem.IsComplete = false;
                if ((CurrentStateVersion >= 3.50390m && CurrentStateVersion < 3.60010m) ||
                    (CurrentStateVersion >= 3.60550m && CurrentStateVersion < 3.70000m) ||
                    (CurrentStateVersion >= 3.70110m && CurrentStateVersion < 3.80000m) ||
                    (CurrentStateVersion >= 3.80010m))
                {
                    kitchenItem.IsRecalled = true;
                }
            }

            KitchenOrderHelper.CompleteKitchenItem(_state, _settings, kitchenOrder.OrderId, kitchenItem, false);

            var order = ((ILocationState)_state).Orders.GetById(kitchenOrder.OrderId);

            // When no POS order matches, the args report Training as false and Closed as true.
            if (order == null)
            {
                EventArgs = new ItemUnbumpedEventArgs(
                    _event.OrderItemId,
                    queueState.Id,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    false,
                    true);
            }
            else
            {
                EventArgs = new ItemUnbumpedEventArgs(
                    _event.OrderItemId,
                    queueState.Id,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    order.Training,
                    order.Closed);
            }
        }

        protected override void Validate()
        {
        }
    }
}
