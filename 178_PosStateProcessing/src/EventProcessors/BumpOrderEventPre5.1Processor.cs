/*
 * Applies a kitchen bump event to the POS state. It first finds the bumping terminal, the queue
 * that terminal uses and the bumped kitchen order, and throws if any of them is missing. It stamps
 * the bump onto that kitchen order and, when the event version and queue settings allow, onto
 * matching kitchen orders in other queues. For each of these orders it may raise expediter copies
 * to high priority once no non-expediter queue still holds unbumped items. Next it may forward the
 * order to the queue's bump-to video group, and last it publishes the result through EventArgs.
 * Branches depend on two versions: the event's and the state's.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pos.Exceptions;
using Pos.Ordering;
using Pos.Settings;
using Pos.State.Exceptions;
using Pos.State.Events;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Processing.Helpers;
using Pos.State.Processing.Tasks;
using Syrator.Collections.Generic;
using Order = Pos.State.Order;

namespace Pos.State.Processing.EventProcessors
{
    /// <summary>
    /// Processes a single bump event. The caller reads EventArgs after processing; it stays null
    /// when the order is not found in state.
    /// </summary>
    public class BumpOrderEventPre51Processor : EventProcessor, IEventProcessorWithEventArgs<OrderBumpedEventArgs>
    {
        private readonly BumpOrderEvent _event;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// This is the event's version, not the state's. Some gates below compare this value and
        /// others compare _state.CurrentStateVersion, so check which one a condition uses before
        /// you change it.
        /// </summary>
        private decimal CurrentStateVersion { get { return _event.Version; } }

        /// <summary>
        /// Set only at the end of Process, after all bump work succeeds. It stays null if the order
        /// is missing or if an exception is thrown.
        /// </summary>
        public OrderBumpedEventArgs EventArgs { get; private set; }

        public BumpOrderEventPre51Processor(BumpOrderEvent @event, ILocationSettings settings, IState state)
        {
            _event = @event;
            _settings = settings;
            _state = state;
        }

        protected override void Process()
        {
            // The explicit cast throws InvalidCastException when the terminal exists but is not a
            // kitchen terminal. A null result passes through the cast and is handled by the check
            // below.
            var kitchenTerminal = (KitchenTerminalState)_state.GetTerminalState(_event.TerminalId);

            if (kitchenTerminal == null)
                throw new InvalidTerminalException();

            var kitchenQueueState = _state.GetKitchenQueueState(kitchenTerminal.UseQueueId);

            if (kitchenQueueState == null)
                throw new InvalidKitchenQueueException();

            var kitchenOrder = kitchenQueueState.GetKitchenOrderByKitchenOrderId(_event.KitchenOrderId);

            if (kitchenOrder == null)
                throw new InvalidKitchenOrderException(_event.KitchenOrderId);

            // The order may be null. The bump stamps are still applied, but prioritization is
            // skipped and the method returns before the video group step and EventArgs.
            var order = _state.Orders.GetById(_event.OrderId);
            // The bumped kitchen order is always first. The event-version gate below may append
            // matching orders from other queues, and every entry gets the same bump treatment.
            var kitchenQueueBumps = new List<IKitchenOrder>{ kitchenOrder };

            // Compares the event version. If the event is below this value, only the kitchen order
            // named in the event is bumped.
            if (CurrentStateVersion >= 32.27m)
            {
                var kitchenQueueId = kitchenTerminal.UseQueueId;
                var kitchenQueue = _state.KitchenQueues.GetById(kitchenQueueId);

                if (kitchenQueue.BumpFromOtherKitchenQueues)
                {
                    foreach (var otherKitchenQueue in _state.KitchenQueues.Values)
                    {
                        // Equivalent to "not limited, or listed". With LimitByKitchenQueues false
                        // every queue is scanned. With it true and KitchenQueueIds {3, 5}, only
                        // queues 3 and 5 are scanned. A match needs the same order id and the same
                        // send number as the primary kitchen order.
                        if ((kitchenQueue.KitchenQueueIds.Contains(otherKitchenQueue.Id) && kitchenQueue.LimitByKitchenQueues) ||
                            !kitchenQueue.LimitByKitchenQueues)
                        {
                            var otherKitchenQueueKitchenOrder = _state.GetKitchenQueueState(otherKitchenQueue.Id).KitchenOrders.Values.FirstOrDefault(i => i.OrderId == _event.OrderId && i.SendNumber == kitchenOrder.SendNumber);

                            if (otherKitchenQueueKitchenOrder != null)
                                kitchenQueueBumps.Add(otherKitchenQueueKitchenOrder);
                        }
                    }
                }
            }

            foreach (var kitchenOrderToBump in kitchenQueueBumps)
            {
                // Each kitchen order and each of its items gets the event's creation time and the
                // terminal id as bump data. An item is then completed only if the helper reports
                // it complete after this stamp.
                kitchenOrderToBump.BumpTime = _event.Created;
                kitchenOrderToBump.BumpDeviceId = _event.TerminalId;

                foreach (var item in kitchenOrderToBump.Items)
                {
                    item.BumpTime = _event.Created;
                    item.BumpDeviceId = _event.TerminalId;

                    if (KitchenOrderHelper.IsKitchenItemComplete(_state, _settings, kitchenOrderToBump, item))
                    {
                        KitchenOrderHelper.CompleteKitchenItem(_state, _settings, kitchenOrderToBump.OrderId, item, true);
                    }
                }

                // Prioritization needs the order's entries, so it runs only when the order was
                // found.
                if (order != null)
                {
                    // Compares the state version. For example, 44.5 and 45.004 pass, while 45.001
                    // and 44.01 fail and fall to the else-if. So the OrderSequencing setting is
                    // read only when this gate passes, and the older PrioritizeExpediterOnlyOrders
                    // flag is read only when it fails.
                    if (_state.CurrentStateVersion >= 45.0030m || (_state.CurrentStateVersion >= 44.0200m && _state.CurrentStateVersion < 45.0000m))
                    {
                        if (_settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems &&
                            kitchenOrderToBump.IsSent)
                        {
                            // A set of queue ids, so that a queue reached by several items is
                            // checked once.
                            var destinationKitchenQueueIds = new HashSet<int>();

                            // Compares the event version. Newer events collect the queues of every
                            // sent item on the whole order and skip items with no setting. Older
                            // events use only the bumped kitchen order's items, and fall back to
                            // the kitchen order's destination when the entry is not an OrderItem.
                            if (CurrentStateVersion >= 23.0m)
                            {
                                foreach (var orderItem in order.Entries.GetItems(GetItemOptions.None).Where(i => i.Sent))
                                {
                                    var item = _settings.Items.GetById(orderItem.ItemId);

                                    if (item != null)
                                    {
                                        var itemKitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(order, item, orderItem.DestinationId);

                                        destinationKitchenQueueIds.AddRange(itemKitchenQueueIds);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var item in kitchenOrderToBump.Items)
                                {
                                    var isChild = item.OriginalParentId != 0;
                                    var orderItem = (OrderItemBase)order.Entries.GetById(item.Id, _state.CurrentStateVersion, isChild);
                                    var orderItemDetail = orderItem as OrderItem;
                                    var itemSetting = _settings.Items.GetById(orderItem.ItemId);
                                    var itemDestinationId = orderItemDetail?.DestinationId ?? kitchenOrderToBump.DestinationId;
                                    var itemKitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(order, itemSetting, itemDestinationId);

                                    destinationKitchenQueueIds.AddRange(itemKitchenQueueIds);
                                }
                            }

                            // The order starts as expediter-only. Expediter queues are gathered
                            // for the next step. A non-expediter queue whose matching kitchen
                            // order still has unbumped items clears the flag and stops the scan. A
                            // queue with no matching kitchen order does not block, and an unknown
                            // queue id throws.
                            var expediterKitchenQueueOnlyOrder = true;
                            var expediterKitchenQueues = new List<IKitchenQueueState>();

                            foreach (var kitchenQueueId in destinationKitchenQueueIds)
                            {
                                var kq = _state.KitchenQueues.GetById(kitchenQueueId);

                                if (kq == null)
                                    throw new InvalidKitchenQueueException();

                                var kitchenQueue = _state.GetKitchenQueueState(kitchenQueueId);

                                if (kq.IsExpediter)
                                {
                                    expediterKitchenQueues.Add(kitchenQueue);
                                }
                                else
                                {
                                    IKitchenOrder kitchenOrderForKitchenQueue;

                                    // Within this state-version range every kitchen order with the
                                    // same order id and send number is fetched. With exactly one
                                    // match it is used. With none or several, the one whose Id
                                    // equals the bumped order's is picked, and List.Find returns
                                    // null if no such order exists. Other versions use the
                                    // single-result lookup.
                                    if (_state.CurrentStateVersion >= 37.0320m && _state.CurrentStateVersion < 38.0000m ||
                                        _state.CurrentStateVersion >= 38.0290m)
                                    {
                                        var orders = kitchenQueue.GetAllKitchenOrdersByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);

                                        if (orders.Count == 1)
                                        {
                                            kitchenOrderForKitchenQueue = orders[0];
                                        }
                                        else
                                        {
                                            kitchenOrderForKitchenQueue = orders.Find(ko => ko.Id == kitchenOrderToBump.Id);
                                        }
                                    }
                                    else
                                    {
                                        kitchenOrderForKitchenQueue = kitchenQueue.GetKitchenOrderByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);
                                    }

                                    if (kitchenOrderForKitchenQueue != null && !KitchenOrderHelper.AreAllKitchenItemsBumped(kitchenOrderForKitchenQueue))
                                    {
                                        expediterKitchenQueueOnlyOrder = false;
                                        break;
                                    }
                                }
                            }

                            // Every non-expediter queue is bumped or has no copy. Each expediter
                            // queue's matching kitchen order, found the same way as above, is
                            // raised to High priority.
                            if (expediterKitchenQueueOnlyOrder)
                            {
                                foreach (var expediterKitchenQueue in expediterKitchenQueues)
                                {
                                    IKitchenOrder kitchenOrderForKitchenQueue;

                                    if (_state.CurrentStateVersion >= 37.0320m && _state.CurrentStateVersion < 38.0000m ||
                                        _state.CurrentStateVersion >= 38.0290m)
                                    {
                                        var orders = expediterKitchenQueue.GetAllKitchenOrdersByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);

                                        if (orders.Count == 1)
                                        {
                                            kitchenOrderForKitchenQueue = orders[0];
                                        }
                                        else
                                        {
                                            kitchenOrderForKitchenQueue = orders.Find(ko => ko.Id == kitchenOrderToBump.Id);
                                        }
                                    }
                                    else
                                    {
                                        kitchenOrderForKitchenQueue = expediterKitchenQueue.GetKitchenOrderByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);
                                    }

                                    if (kitchenOrderForKitchenQueue != null)
                                    {
                                        kitchenOrderForKitchenQueue.Priority = KitchenOrderPriority.High;
                                    }
                                }
                            }
                        }
                    }
                    else if (_settings.Options.Kitchen.PrioritizeExpediterOnlyOrders &&
                        kitchenOrderToBump.IsSent)
                    {
                        // Collects the destination queues, using the same event-version split as
                        // in the branch above.
                        var destinationKitchenQueueIds = new HashSet<int>();

                        if (CurrentStateVersion >= 23.0m)
                        {
                            foreach (var orderItem in order.Entries.GetItems(GetItemOptions.None).Where(i => i.Sent))
                            {
                                var item = _settings.Items.GetById(orderItem.ItemId);

                                if (item != null)
                                {
                                    var itemKitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(order, item, orderItem.DestinationId);

                                    destinationKitchenQueueIds.AddRange(itemKitchenQueueIds);
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in kitchenOrderToBump.Items)
                            {
                                var isChild = item.OriginalParentId != 0;
                                var orderItem = (OrderItemBase)order.Entries.GetById(item.Id, _state.CurrentStateVersion, isChild);
                                var orderItemDetail = orderItem as OrderItem;
                                var itemSetting = _settings.Items.GetById(orderItem.ItemId);
                                var itemDestinationId = orderItemDetail?.DestinationId ?? kitchenOrderToBump.DestinationId;
                                var itemKitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(order, itemSetting, itemDestinationId);

                                destinationKitchenQueueIds.AddRange(itemKitchenQueueIds);
                            }
                        }

                        // The same blocking rule applies: unbumped items in any non-expediter copy
                        // prevent prioritization.
                        var expediterKitchenQueueOnlyOrder = true;
                        var expediterKitchenQueues = new List<IKitchenQueueState>();

                        foreach (var kitchenQueueId in destinationKitchenQueueIds)
                        {
                            var kq = _state.KitchenQueues.GetById(kitchenQueueId);

                            if (kq == null)
                                throw new InvalidKitchenQueueException();

                            var kitchenQueue = _state.GetKitchenQueueState(kitchenQueueId);

                            if (kq.IsExpediter)
                            {
                                expediterKitchenQueues.Add(kitchenQueue);
                            }
                            else
                            {
                                IKitchenOrder kitchenOrderForKitchenQueue;

                                if (_state.CurrentStateVersion >= 37.0320m && _state.CurrentStateVersion < 38.0000m ||
                                    _state.CurrentStateVersion >= 38.0290m)
                                {
                                    var orders = kitchenQueue.GetAllKitchenOrdersByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);

                                    if (orders.Count == 1)
                                    {
                                        kitchenOrderForKitchenQueue = orders[0];
                                    }
                                    else
                                    {
                                        kitchenOrderForKitchenQueue = orders.Find(ko => ko.Id == kitchenOrderToBump.Id);
                                    }
                                }
                                else
                                {
                                    kitchenOrderForKitchenQueue = kitchenQueue.GetKitchenOrderByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);
                                }

                                if (kitchenOrderForKitchenQueue != null && !KitchenOrderHelper.AreAllKitchenItemsBumped(kitchenOrderForKitchenQueue))
                                {
                                    expediterKitchenQueueOnlyOrder = false;
                                    break;
                                }
                            }
                        }

                        // Raises the expediter copies to High priority under the same lookup rules
                        // as the first branch.
                        if (expediterKitchenQueueOnlyOrder)
                        {
                            foreach (var expediterKitchenQueue in expediterKitchenQueues)
                            {
                                IKitchenOrder kitchenOrderForKitchenQueue;

                                if (_state.CurrentStateVersion >= 37.0320m && _state.CurrentStateVersion < 38.0000m ||
                                    _state.CurrentStateVersion >= 38.0290m)
                                {
                                    var orders = expediterKitchenQueue.GetAllKitchenOrdersByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);

                                    if (orders.Count == 1)
                                    {
                                        kitchenOrderForKitchenQueue = orders[0];
                                    }
                                    else
                                    {
                                        kitchenOrderForKitchenQueue = orders.Find(ko => ko.Id == kitchenOrderToBump.Id);
                                    }
                                }
                                else
                                {
                                    kitchenOrderForKitchenQueue = expediterKitchenQueue.GetKitchenOrderByOrderIdAndSendNumber(kitchenOrderToBump.OrderId, kitchenOrderToBump.SendNumber);
                                }

                                if (kitchenOrderForKitchenQueue != null)
                                {
                                    kitchenOrderForKitchenQueue.Priority = KitchenOrderPriority.High;
                                }
                            }
                        }
                    }
                }
            }

            // From here on, only the primary kitchen order from the event is used, not the extra
            // ones bumped from other queues.
            if (order == null)
                return;

            // The bump-to video group step is gated by state version and uses the terminal's own
            // queue. A missing queue or video group throws, but a BumpToVideoGroupId of 0 skips
            // the step.
            if (_state.CurrentStateVersion >= 32.09m)
            {
                var kitchenQueue = _state.KitchenQueues.GetById(kitchenTerminal.UseQueueId);

                if (kitchenQueue == null)
                    throw new InvalidKitchenQueueException();

                if (kitchenQueue.BumpToVideoGroupId != 0)
                {
                    var videoGroup = _settings.VideoGroups.GetById(kitchenQueue.BumpToVideoGroupId);

                    if (videoGroup == null)
                        throw new InvalidKitchenVideoGroupException();

                    var videoGroupKitchenQueueIds = new IdList();

                    // A video group queue gets the order if it has no matching kitchen order. From
                    // state version 32.25 it also gets it if its copy lacks any item of the bumped
                    // kitchen order. For example, bumped items {10, 11} against an existing copy
                    // holding {10} adds the queue.
                    foreach (var kitchenQueueId in videoGroup.KitchenQueueIds)
                    {
                        Interfaces.IKitchenOrder tempKitchenOrder;
                        var tempKitchenQueueState = _state.GetKitchenQueueState(kitchenQueueId);

                        if (_state.CurrentStateVersion >= 37.0320m && _state.CurrentStateVersion < 38.0000m ||
                            _state.CurrentStateVersion >= 38.0290m)
                        {
                            var orders = tempKitchenQueueState.GetAllKitchenOrdersByOrderIdAndSendNumber(order.Id, kitchenOrder.SendNumber);

                            if (orders.Count == 1)
                            {
                                tempKitchenOrder = orders[0];
                            }
                            else
                            {
                                tempKitchenOrder = orders.Find(ko => ko.Id == kitchenOrder.Id);
                            }
                        }
                        else
                        {
                            tempKitchenOrder = tempKitchenQueueState.GetKitchenOrderByOrderIdAndSendNumber(order.Id, kitchenOrder.SendNumber);
                        }

                        if (tempKitchenOrder == null)
                        {
                            videoGroupKitchenQueueIds.Add(kitchenQueueId);
                        }
                        else if (_state.CurrentStateVersion >= 32.25m &&
                                 kitchenOrder.Items.Any(i => !tempKitchenOrder.Items.Any(j => j.Id == i.Id)))
                        {
                            videoGroupKitchenQueueIds.Add(kitchenQueueId);
                        }
                    }

                    // Sending is chosen by state version: from 32.23 one video group task handles
                    // the whole kitchen order, from 32.12 one add-item task takes all items, and
                    // below that each item gets its own task. Every path targets only the queue
                    // ids collected above.
                    if (videoGroupKitchenQueueIds.Count > 0)
                    {
                        if (_state.CurrentStateVersion >= 32.23m)
                        {
                            new BumpKitchenOrderToVideoGroupTask(kitchenOrder, order, _event.Created, _settings, _state, CurrentStateVersion).Execute(videoGroupKitchenQueueIds);
                        }
                        else if (_state.CurrentStateVersion >= 32.12m)
                        {
                            var items = kitchenOrder.Items
                                .Select(i => new OrderItemData(order.GetOrderItemById(i.Id, CurrentStateVersion), i.OriginalParentId))
                                .ToArray();

                            new AddItemToKitchenQueueTask(_event, order, _event.Created, kitchenOrder.DestinationId, _state, CurrentStateVersion, _settings).Execute(items, kitchenOrder.SendNumber, kitchenOrder.IsSent, videoGroupKitchenQueueIds);
                        }
                        else
                        {
                            foreach (var item in kitchenOrder.Items)
                            {
                                var orderItem = order.GetOrderItemById(item.Id, CurrentStateVersion);

                                new AddItemToKitchenQueueTask(_event, order, _event.Created, kitchenOrder.DestinationId, _state, CurrentStateVersion, _settings).Execute(new[] { new OrderItemData(orderItem, item.OriginalParentId) },kitchenOrder.SendNumber, kitchenOrder.IsSent, videoGroupKitchenQueueIds);
                            }
                        }
                    }
                }
            }

            // Reports the order, the primary kitchen order, the bumping terminal and the event
            // time.
            EventArgs = new OrderBumpedEventArgs(order, kitchenOrder, _event.TerminalId, _event.Created);
        }

        /// <summary>
        /// No checks are made here. A missing terminal, queue, kitchen order or video group shows
        /// up as an exception thrown from Process.
        /// </summary>
        protected override void Validate()
        {
        }
    }
}
