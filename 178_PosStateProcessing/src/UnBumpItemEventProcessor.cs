/*
 * Un-bumps one item of a kitchen order. Validate runs first through the base Execute and loads the
 * terminal check, the queue state from the event's KitchenQueueId, the kitchen order and the item
 * into fields. It throws a specific exception for each miss, which ValidateEventData logs before
 * returning false. Process clears the order's bump time and queue, marks the item recalled, and
 * from state version 3.9083 marks the whole order recalled once every item is. It then completes
 * the item through KitchenOrderHelper and builds ItemUnbumpedEventArgs.
 */
using System;
using System.Linq;

using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Processing.Helpers;

namespace Pos.State.Processing
{
    public class UnBumpItemEventProcessor : StateEventProcessor<UnBumpItemEvent>, IEventProcessorWithEventArgs<ItemUnbumpedEventArgs>
    {
        /// <summary>
        /// Set only by Validate. Process dereferences _kitchenOrder, _kitchenOrderItem and
        /// _kitchenQueueState without null checks.
        /// </summary>
        private IKitchenOrder _kitchenOrder;

        private KitchenOrderItem _kitchenOrderItem;

        private IKitchenQueueState _kitchenQueueState;
        
        public ItemUnbumpedEventArgs EventArgs { get; private set; }

        public UnBumpItemEventProcessor(UnBumpItemEvent unBumpItemEvent, ILocationSettings settings, IState state, ILoggerFactory loggerFactory)
            : base(unBumpItemEvent, settings, state, loggerFactory)
        {
        }

        protected override void Process()
        {
            _kitchenOrder.BumpTime = DateTime.MinValue;
            _kitchenOrder.BumpQueueId = 0;

            KitchenOrderHelper.SetKitchenOrderItemToRecalled(_kitchenOrderItem, false);

            // Example: at 3.9083, an order that is not yet recalled and whose items are now all
            // recalled is itself marked recalled. At 3.9082 the order is left as it is.
            if (State.CurrentStateVersion >= 3.90830m && !_kitchenOrder.IsRecalled)
            {
                // All returns true for an empty Items collection.
                bool allItemsRecalled = _kitchenOrder.Items.Select(i => i).All(i => i.IsRecalled);
                if (allItemsRecalled)
                {
                    // The recall time passed is DateTime.MinValue rather than a time taken from
                    // the event.
                    KitchenOrderHelper.SetKitchenOrderToRecalled(StateEvent.Version, _kitchenQueueState, _kitchenOrder, DateTime.MinValue);
                }
            }

            KitchenOrderHelper.CompleteKitchenItem(State, Settings, _kitchenOrder.OrderId, _kitchenOrderItem, false);

            // The lookup uses the event's OrderId, while the args report _kitchenOrder.OrderId.
            var order = ((ILocationState)State).Orders.GetById(StateEvent.OrderId);

            if (order == null)
            {
                EventArgs = new ItemUnbumpedEventArgs(StateEvent.OrderItemId,
                    _kitchenQueueState.Id,
                    _kitchenOrder.SendNumber,
                    _kitchenOrder.OrderId,
                    false,
                    true);
            }
            else
            {
                EventArgs = new ItemUnbumpedEventArgs(StateEvent.OrderItemId,
                    _kitchenQueueState.Id,
                    _kitchenOrder.SendNumber,
                    _kitchenOrder.OrderId,
                    order.Training,
                    order.Closed);
            }
        }

        protected override void Validate()
        {
            KitchenTerminalState terminalState = (KitchenTerminalState)State.GetTerminalState(StateEvent.TerminalId);
            if (terminalState == null)
            {
                throw new InvalidTerminalException();
            }

            _kitchenQueueState = ((ILocationState) State).GetKitchenQueueState(StateEvent.KitchenQueueId);
            if (_kitchenQueueState == null)
            {
                throw new InvalidKitchenQueueException(StateEvent.KitchenQueueId);
            }

            _kitchenOrder = _kitchenQueueState.GetKitchenOrderByKitchenOrderId(StateEvent.KitchenOrderId);
            if (_kitchenOrder == null)
            {
                throw new KitchenOrderNotFoundException(StateEvent.KitchenOrderId);
            }

            // The item is found through the queue state by the event's OrderId and OrderItemId,
            // not through _kitchenOrder.Items.
            _kitchenOrderItem = _kitchenQueueState.GetKitchenItemFromOrderItemId(StateEvent.OrderId, StateEvent.OrderItemId, true);
            if (_kitchenOrderItem == null)
            {
                throw new InvalidKitchenOrderItemException(StateEvent.OrderId, StateEvent.OrderItemId);
            }
        }

        /// <summary>
        /// Matches the base version, except that the log names the event type with a fixed string.
        /// </summary>
        protected override bool ValidateEventData()
        {
            try
            {
                Validate();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error occurred while processing event data for {Type}. Could not load one or more state data for terminal Id: {TerminalId}.", "UnBumpItemEvent", StateEvent.TerminalId);
                return false;
            }
        }
    }
}
