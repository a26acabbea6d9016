/*
 * Handles a kitchen display bumping one item from a kitchen queue. Validate resolves the terminal,
 * queue, queue state, kitchen order and kitchen item, then the POS order and order item, following
 * moved-item ids when the item was moved. Process marks the item bumped, and the kitchen order too
 * when it qualifies. When a POS order exists, it forwards the item to the queue's bump-to video
 * group and sets EventArgs. Several branches depend on ranges of State.CurrentStateVersion, so
 * identical events can behave differently under different state versions.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Processing.Helpers;
using Pos.State.Processing.Tasks;

namespace Pos.State.Processing
{
    public class BumpItemEventProcessor : StateEventProcessor<BumpItemEvent>, IEventProcessorWithEventArgs<ItemBumpedEventArgs>
    {
        /// <summary>
        /// Gets the event arguments.
        /// </summary>
        public ItemBumpedEventArgs EventArgs { get; private set; }
        /// <summary>
        /// These fields are assigned in Validate and read in Process and its helpers.
        /// </summary>
        private IKitchenOrder _kitchenOrder;
        private KitchenOrderItem _kitchenOrderItem;
        private KitchenQueue _kitchenQueue;
        private IKitchenQueueState _kitchenQueueState;
        private Order _order;
        private OrderItem _orderItem;
        private OrderItemBase _orderItemBase;

        public BumpItemEventProcessor(BumpItemEvent bumpItemEvent, Settings.ILocationSettings settings, IState state, ILoggerFactory loggerFactory)
            : base(bumpItemEvent, settings, state, loggerFactory)
        {
        }

        protected override void Process()
        {

            // From version 39.1010 a repeated bump changes nothing and leaves EventArgs null;
            // earlier versions bump again and overwrite the bump time.
            if (State.CurrentStateVersion >= 39.1010m && _kitchenOrderItem.IsBumped)
            {
                // Item is already bumped. We can just ignore this event.
                return;
            }

            BumpKitchenOrderItem(_kitchenOrder, _kitchenOrderItem);

            // Item was only bumped. We won't have an order.
            if (_order == null)
            {
                return;
            }

            // A BumpToVideoGroupId of 0 means the queue forwards nothing.
            if (_kitchenQueue.BumpToVideoGroupId != 0)
            {
                ForwardBumpedItemToAnotherVideoGroup(_order, _orderItemBase, _kitchenOrder, _kitchenOrderItem, _kitchenQueue.BumpToVideoGroupId);
            }

            // For a moved item, _orderItemBase.Id is the moved order item id, not the event's
            // OrderItemId.
            EventArgs = new ItemBumpedEventArgs(_orderItemBase.Id, _order, _kitchenOrder, StateEvent.TerminalId, _orderItem.SentTime, _orderItem.FireTime, StateEvent.Created);
        }

        protected override void Validate()
        {
            if ((KitchenTerminalState)State.GetTerminalState(StateEvent.TerminalId) == null)
            {
                throw new InvalidTerminalException();
            }

            // The queue must exist both in the state's queue list and as queue state; either miss
            // throws with the queue id.
            _kitchenQueue = State.KitchenQueues.GetById(StateEvent.KitchenQueueId) ?? throw new InvalidKitchenQueueException(StateEvent.KitchenQueueId);
            _kitchenQueueState = State.GetKitchenQueueState(StateEvent.KitchenQueueId) ?? throw new InvalidKitchenQueueException(StateEvent.KitchenQueueId);

            _kitchenOrder = _kitchenQueueState.GetKitchenOrderByKitchenOrderId(StateEvent.KitchenOrderId) 
                ?? throw new KitchenOrderNotFoundException(StateEvent.KitchenOrderId);
            // The item is found by the event's order and order item ids in the queue state, not
            // inside _kitchenOrder.
            _kitchenOrderItem = _kitchenQueueState.GetKitchenItemFromOrderItemId(StateEvent.OrderId, StateEvent.OrderItemId, true);

            // if item is moved to another queue, use moved order id & order item id to find replacement item in the other queue
            if (_kitchenOrderItem.Moved)
            {
                // For a moved item, the order and item come from MovedOrderId and
                // MovedOrderItemId, so forwarding and event args follow the replacement item.
                _order = State.Orders.GetById(_kitchenOrderItem.MovedOrderId);
                _orderItemBase = _order?.GetOrderItemBaseById(_kitchenOrderItem.MovedOrderItemId, State.CurrentStateVersion);
            }
            else
            {
                _order = State.Orders.GetById(_kitchenOrder.OrderId);
                _orderItemBase = _order?.GetOrderItemBaseById(StateEvent.OrderItemId, State.CurrentStateVersion);
            }

            // A missing order leaves _orderItemBase and _orderItem null; Process returns before
            // using them in that case.
            _orderItem = _order?.GetParentOrderItem(_orderItemBase, StateEvent.Version);
        }

        protected override bool ValidateEventData()
        {
            return base.ValidateEventData();
        }

        private void BumpKitchenOrderItem(IKitchenOrder kitchenOrder, KitchenOrderItem kitchenOrderItem)
        {
            // Bump queue and time are set before the completion check and order-level check below.
            kitchenOrderItem.BumpQueueId = StateEvent.KitchenQueueId;
            kitchenOrderItem.BumpTime = StateEvent.Created;

            if (KitchenOrderHelper.IsKitchenItemComplete(State, Settings, kitchenOrder, kitchenOrderItem))
            {
                KitchenOrderHelper.CompleteKitchenItem(State, Settings, kitchenOrder.OrderId, kitchenOrderItem, true);
            }

            // In 38.1170 up to below 39.0000, or from 39.0630, an unsent order also qualifies when
            // the queue shows unsent orders: 38.2000 and 39.0700 use this rule, 39.0100 does not.
            if ((State.CurrentStateVersion >= 38.1170m && State.CurrentStateVersion < 39.0000m)
                || State.CurrentStateVersion >= 39.0630m)
            {
                // The order counts as bumped only when no unbumped items remain, checked after
                // this item was marked above.
                if ((kitchenOrder.IsSent || Settings.KitchenQueues.GetById(StateEvent.KitchenQueueId).ShowUnsentOrders) && !kitchenOrder.HasUnBumpedItems)
                {
                    kitchenOrder.BumpQueueId = StateEvent.KitchenQueueId;
                    kitchenOrder.BumpTime = StateEvent.Created;
                }
            }
            else if (kitchenOrder.IsSent && !kitchenOrder.HasUnBumpedItems)
            {
                kitchenOrder.BumpQueueId = StateEvent.KitchenQueueId;
                kitchenOrder.BumpTime = StateEvent.Created;
            }
        }

        /// <summary>
        /// Returns true only when the target queue already holds a matching kitchen order that
        /// contains the event's order item id; the forwarding loop skips such queues.
        /// </summary>
        private bool KitchenQueueHasOrder(Order order, IKitchenOrder kitchenOrder, int kitchenQueueId)
        {
            IKitchenQueueState kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);
            IKitchenOrder kitchenOrder1;
            // Newer versions match kitchen orders through IsLinkedTo; older ones match on order id
            // and send number.
            if ((State.CurrentStateVersion >= 38.1320m && State.CurrentStateVersion < 39.0000m)
                || State.CurrentStateVersion >= 39.0850m)
            {
                kitchenOrder1 = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(i => i.IsLinkedTo(kitchenOrder));
            }
            else
            {
                kitchenOrder1 = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == order.Id && i.SendNumber == kitchenOrder.SendNumber);
            }

            if (kitchenOrder1 == null || !kitchenOrder1.Items.Any(x => x.Id == StateEvent.OrderItemId))
            {
                return false;
            }
            return true;
        }

        private void ForwardBumpedItemToAnotherVideoGroup(Order order, OrderItemBase orderItemBase, IKitchenOrder kitchenOrder, KitchenOrderItem kitchenOrderItem, int videoGroupId)
        {
            // A video group id missing from settings throws InvalidKitchenVideoGroupException.
            var videoGroup = Settings.VideoGroups.GetById(videoGroupId) ?? throw new InvalidKitchenVideoGroupException();

            var filteredQueueIds = new IdList();

            foreach (var kitchenQueueId in videoGroup.KitchenQueueIds)
            {
                if (!KitchenQueueHasOrder(order, kitchenOrder, kitchenQueueId))
                {
                    filteredQueueIds.Add(kitchenQueueId);
                }
            }

            // From version 39.0780, when the group has overrides, the override queues replace the
            // filtered list entirely, so the already-has-item check no longer applies.
            if (State.CurrentStateVersion >= 39.0780m && videoGroup.Overrides.Count > 0)
            {
                Item itemForFlexibleRouting = Settings.Items.GetById(kitchenOrderItem.ItemId);
                // Alter the routing the item per flexible routing settings
                filteredQueueIds = State.GetItemOverrideKitchenQueueIds(videoGroup, itemForFlexibleRouting, kitchenOrder.DestinationId).ToIdList();
            }

            // No target queue remains, so nothing is forwarded.
            if (filteredQueueIds.Count == 0)
            {
                return;
            }

            // send the bumped item as a new item to another queue
            var addItemToKitchenQueueTask = new AddItemToKitchenQueueTask(StateEvent, order, StateEvent.Created, kitchenOrder.DestinationId, State, StateEvent.Version, Settings);
            // The item is resent as new with the original kitchen order's send number, sent flag
            // and destination, keeping OriginalParentId as its parent.
            addItemToKitchenQueueTask.Execute(new[] { new OrderItemData(orderItemBase, kitchenOrderItem.OriginalParentId) }, kitchenOrder.SendNumber, kitchenOrder.IsSent, filteredQueueIds);
        }
    }
}
