/*
 * Applies a bump of one kitchen order on a kitchen queue to the in-memory POS state. Validate
 * resolves the kitchen terminal, the queue, its state, the kitchen order and the order (which may
 * be null) into fields, and Process relies on those fields. Process gathers the kitchen order plus
 * any linked kitchen orders from other queues, stamps each with the bump queue and time, and
 * completes finished items. It may then raise expediter priority or forward the order to another
 * video group, and finally publishes EventArgs. Several choices depend on the event's version
 * number, so events of different versions take different paths.
 */
using Syrator.Collections.Generic;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Processing.Helpers;
using Pos.State.Processing.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Processing
{
    public class BumpOrderEventProcessor : StateEventProcessor<BumpOrderEvent>, IEventProcessorWithEventArgs<OrderBumpedEventArgs>
    {
        private IKitchenOrder _kitchenOrder;
        private KitchenQueue _kitchenQueue;
        private IKitchenQueueState _kitchenQueueState;
        private Order _order;

        /// <summary>
        /// Version of the event being processed; the decimal range checks below compare against it
        /// to choose between behaviours.
        /// </summary>
        private decimal _currentStateVersion => StateEvent.Version;

        /// <summary>
        /// Assigned only at the end of Process, so it stays null if validation or processing
        /// throws.
        /// </summary>
        public OrderBumpedEventArgs EventArgs { get; private set; }

        public BumpOrderEventProcessor(BumpOrderEvent bumpOrderEvent, Settings.ILocationSettings settings, IState state,
            Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
            : base(bumpOrderEvent, settings, state, loggerFactory)
        {
        }

        protected override void Process()
        {
            // The bumped kitchen order comes first, followed by any kitchen orders gathered from
            // other queues.
            foreach (IKitchenOrder kitchenOrder in GetKitchenOrdersToBump(_kitchenQueue, _kitchenOrder))
            {
                BumpKitchenOrder(_order, kitchenOrder);
            }
            // Only the kitchen order named by the event is forwarded, not the ones gathered from
            // other queues, and nothing is forwarded when the order no longer exists.
            if (_kitchenQueue.BumpToVideoGroupId != 0 && _order != null)
            {
                ForwardBumpedKitchenOrderToAnotherVideoGroup(_kitchenOrder, _order, _kitchenQueue.BumpToVideoGroupId);
            }
            EventArgs = new OrderBumpedEventArgs(_order, _kitchenOrder, StateEvent.TerminalId, StateEvent.Created);
        }

        protected override void Validate()
        {
            // Any terminal that is missing or not a kitchen terminal is rejected before queue
            // lookups run.
            var kitchenTerminalState = State.GetTerminalState(StateEvent.TerminalId) as KitchenTerminalState;
            if (kitchenTerminalState == null)
            {
                throw new InvalidTerminalException();
            }

            _kitchenQueue = State.KitchenQueues.GetById(StateEvent.KitchenQueueId) ?? throw new InvalidKitchenQueueException();
            _kitchenQueueState = State.GetKitchenQueueState(StateEvent.KitchenQueueId) ?? throw new InvalidKitchenQueueException();

            // A missing order does not throw here. Later steps still stamp the kitchen items but
            // skip expediter priority and forwarding.
            _order = State.Orders.GetById(StateEvent.OrderId);
            _kitchenOrder = _kitchenQueueState.GetKitchenOrderByKitchenOrderId(StateEvent.KitchenOrderId) ?? throw new KitchenOrderNotFoundException(StateEvent.KitchenOrderId);
        }

        protected override bool ValidateEventData()
        {
            return base.ValidateEventData();
        }

        /// <summary>
        /// Stamps the bump on the kitchen order and its items, using the event's queue id even for
        /// kitchen orders taken from other queues. Each item is completed when the helper judges it
        /// complete. If the order exists and the prioritization option is on, every queue that a
        /// sent entry routes to is checked. When no non-expediter queue still holds this order and
        /// send number with unbumped items, the matching kitchen order in each expediter queue is
        /// set to High priority.
        /// </summary>
        private void BumpKitchenOrder(Order order, IKitchenOrder kitchenOrder)
        {
            kitchenOrder.BumpQueueId = StateEvent.KitchenQueueId;
            kitchenOrder.BumpTime = StateEvent.Created;

            foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items)
            {
                kitchenOrderItem.BumpQueueId = StateEvent.KitchenQueueId;
                kitchenOrderItem.BumpTime = StateEvent.Created;

                if (KitchenOrderHelper.IsKitchenItemComplete(State, Settings, kitchenOrder, kitchenOrderItem))
                {
                    KitchenOrderHelper.CompleteKitchenItem(State, Settings, kitchenOrder.OrderId, kitchenOrderItem, true);
                }
            }

            if (order == null)
            {
                return;
            }

            // The newer OrderSequencing setting is used for versions of 45.0030 and up, or from
            // 44.0200 up to but not including 45.0000. For example, 44.5 takes this path, while
            // 45.0010 falls to the older flag below.
            if (_currentStateVersion >= 45.0030m || (_currentStateVersion >= 44.0200m && _currentStateVersion < 45.0000m))
            {
                if (Settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems && kitchenOrder.IsSent)
                {
                    // A set, so a queue reached by several entries is checked once.
                    var expediterQueueIdsToCheck = new HashSet<int>();
                    // Only entries already sent count, because unsent ones have no kitchen orders
                    // to wait for.
                    foreach (OrderItem entryToAdd in order.Entries.GetItems(Ordering.GetItemOptions.None).Where(i => i.Sent))
                    {
                        var item = Settings.Items.GetById(entryToAdd.ItemId);
                        if (item != null)
                        {
                            var queueIds = State.GetItemKitchenQueueIdsIncludingReroute(order, item, entryToAdd.DestinationId);
                            expediterQueueIdsToCheck.AddRange(queueIds);
                        }
                    }
                    var allBumped = true;
                    var expediterQueueStatesToChange = new List<IKitchenQueueState>();
                    foreach (var kitchenQueueId in expediterQueueIdsToCheck)
                    {
                        // A routed queue id that no longer resolves aborts the bump with an
                        // exception, after the stamps above were already applied.
                        var kitchenQueue = State.KitchenQueues.GetById(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
                        var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
                        if (kitchenQueue.IsExpediter)
                        {
                            expediterQueueStatesToChange.Add(kitchenQueueState);
                        }
                        else
                        {
                            var kitchenOrderInOtherQueue = Helpers.KitchenOrderHelper.GetKitchenOrderByOrderIdAndSendNumber(kitchenQueueState, kitchenOrder);
                            if (kitchenOrderInOtherQueue != null &&
                                !Helpers.KitchenOrderHelper.AreAllKitchenItemsBumped(kitchenOrderInOtherQueue))
                            {
                                allBumped = false;
                                // One unfinished queue is enough to skip prioritization, so the
                                // expediter list may be left partial; it is not used in that case.
                                break;
                            }
                        }
                    }
                    // Returning here leaves expediter priorities unchanged. The bump stamps and
                    // item completion done above stay in place.
                    if (!allBumped)
                    {
                        return;
                    }
                    foreach (var kitchenQueueState in expediterQueueStatesToChange)
                    {
                        var kitchenOrderInOtherQueueGrill = Helpers.KitchenOrderHelper.GetKitchenOrderByOrderIdAndSendNumber(kitchenQueueState, kitchenOrder);
                        if (kitchenOrderInOtherQueueGrill != null)
                        {
                            kitchenOrderInOtherQueueGrill.Priority = KitchenOrderPriority.High;
                        }
                    }
                }
            }
            else if (Settings.Options.Kitchen.PrioritizeExpediterOnlyOrders && kitchenOrder.IsSent)
            {
                // Same check as above for versions outside the newer ranges, gated by the older
                // PrioritizeExpediterOnlyOrders flag.
                var expediterQueueIdsToCheck = new HashSet<int>();
                foreach (OrderItem entryToAdd in order.Entries.GetItems(Ordering.GetItemOptions.None).Where(i => i.Sent))
                {
                    var item = Settings.Items.GetById(entryToAdd.ItemId);
                    if (item != null)
                    {
                        var queueIds = State.GetItemKitchenQueueIdsIncludingReroute(order, item, entryToAdd.DestinationId);
                        expediterQueueIdsToCheck.AddRange(queueIds);
                    }
                }
                var allBumped = true;
                var expediterQueueStatesToChange = new List<IKitchenQueueState>();
                foreach (var kitchenQueueId in expediterQueueIdsToCheck)
                {
                    var kitchenQueue = State.KitchenQueues.GetById(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
                    var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
                    if (kitchenQueue.IsExpediter)
                    {
                        expediterQueueStatesToChange.Add(kitchenQueueState);
                    }
                    else
                    {
                        var kitchenOrderInOtherQueue = Helpers.KitchenOrderHelper.GetKitchenOrderByOrderIdAndSendNumber(kitchenQueueState, kitchenOrder);
                        if (kitchenOrderInOtherQueue != null &&
                            !Helpers.KitchenOrderHelper.AreAllKitchenItemsBumped(kitchenOrderInOtherQueue))
                        {
                            allBumped = false;
                            break;
                        }
                    }
                }
                if (!allBumped)
                {
                    return;
                }
                foreach (var kitchenQueueState in expediterQueueStatesToChange)
                {
                    var kitchenOrderInOtherQueueGrill = Helpers.KitchenOrderHelper.GetKitchenOrderByOrderIdAndSendNumber(kitchenQueueState, kitchenOrder);
                    if (kitchenOrderInOtherQueueGrill != null)
                    {
                        kitchenOrderInOtherQueueGrill.Priority = KitchenOrderPriority.High;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the bumped kitchen order to the queues of the target video group that do not
        /// already fully hold it. The queue it was just bumped from is excluded.
        /// </summary>
        private void ForwardBumpedKitchenOrderToAnotherVideoGroup(IKitchenOrder kitchenOrder, Order order, int videoGroupId)
        {
            // Materialized first, so an unknown video group throws even when the order is null.
            var kitchenQueueIds = GetKitchenQueuesWhichDoNotContainBumpedKitchenOrder(kitchenOrder, videoGroupId).ToList();
            if (order == null || kitchenQueueIds.Count == 0)
            {
                return;
            }

            // Remove the queue this order has just bumped from, if it is one of the queues that
            // are contained in the video group.
            if (kitchenQueueIds.Contains(kitchenOrder.BumpQueueId))
            {
                kitchenQueueIds.Remove(kitchenOrder.BumpQueueId);
            }

            // The event version is passed along, so the task can branch on the same version as
            // this processor.
            var task = new BumpKitchenOrderToVideoGroupTask(kitchenOrder, order, StateEvent.Created, Settings, State, StateEvent.Version);
            task.Execute(new IdList(kitchenQueueIds));
        }

        /// <summary>
        /// Collects the queue ids of the video group where the kitchen order is absent by order id
        /// and send number, or where it lacks items, according to the version rules below.
        /// </summary>
        private IEnumerable<int> GetKitchenQueuesWhichDoNotContainBumpedKitchenOrder(IKitchenOrder kitchenOrder, int videoGroupId)
        {
            var videoGroup = Settings.VideoGroups.GetById(videoGroupId);
            if (videoGroup == null)
            {
                throw new InvalidKitchenVideoGroupException();
            }

            // A set, because several items or several rules can add the same queue.
            var kitchenQueueIds = new HashSet<int>();

            foreach (var kitchenQueueId in videoGroup.KitchenQueueIds)
            {
                var videoGroupKitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);
                var tempKitchenOrder = KitchenOrderHelper.GetKitchenOrderByOrderIdAndSendNumber(videoGroupKitchenQueueState, kitchenOrder);
                if (tempKitchenOrder == null)
                {
                    // The order in question is not in this video group.
                    kitchenQueueIds.Add(kitchenQueueId);
                    continue;
                }

                // From version 39.0980, a queue is also added when every item it holds differs
                // from a bumped item in both kitchen order id and item id.
                if (_currentStateVersion >= 39.0980m)
                {
                    foreach (var item in kitchenOrder.Items)
                    {
                        if (tempKitchenOrder.Items.All(x => x.KitchenOrderId != item.KitchenOrderId && x.Id != item.Id))
                        {
                            kitchenQueueIds.Add(kitchenQueueId);
                        }
                    }
                }

                // For versions of 39.0550 and up, or from 38.1080 to below 39.0000, a queue is
                // added if any bumped item lacks an exact match on both kitchen order id and item
                // id. Older versions add it only when none of the bumped item ids appear at all.
                // For example, with bumped items 1 and 2 and a queue holding only 1, the newer
                // rule adds the queue and the older rule does not.
                if (_currentStateVersion >= 39.0550m || (_currentStateVersion >= 38.1080m && _currentStateVersion < 39.0000m))
                {
                    foreach (var item in kitchenOrder.Items)
                    {
                        if (!tempKitchenOrder.Items.Any(x => x.KitchenOrderId == item.KitchenOrderId && x.Id == item.Id))
                        {
                            kitchenQueueIds.Add(kitchenQueueId);
                        }
                    }
                }
                else
                {
                    if (!kitchenOrder.Items.Any(i => tempKitchenOrder.Items.Any(j => j.Id == i.Id)))
                    {
                        kitchenQueueIds.Add(kitchenQueueId);
                    }
                }
            }
            return kitchenQueueIds;
        }

        /// <summary>
        /// Returns the given kitchen order plus, when the queue bumps from other queues, related
        /// kitchen orders. Candidates come from the queue's own list when LimitByKitchenQueues is
        /// set, otherwise from every queue in the state.
        /// </summary>
        public IEnumerable<IKitchenOrder> GetKitchenOrdersToBump(KitchenQueue kitchenQueue, IKitchenOrder kitchenOrder)
        {
            var kitchenOrders = new List<IKitchenOrder>
            {
                kitchenOrder
            };

            if (kitchenQueue.BumpFromOtherKitchenQueues)
            {
                var kitchenQueueIds = kitchenQueue.LimitByKitchenQueues ? kitchenQueue.KitchenQueueIds : State.KitchenQueues.Values.Select(x => x.Id).ToList();

                IEnumerable<IKitchenOrder> ordersToAdd;

                // For versions of 39.0880 and up, or from 38.1350 to below 39.0000, sent orders
                // use links and unsent orders match on order id. Versions from 38.1320 to below
                // 38.1350 and from 39.0850 to below 39.0880 always use links. Older versions match
                // on order id and send number. For example, 39.0860 uses links only, while 39.0500
                // uses the order id and send number match.
                if (_currentStateVersion >= 39.0880m || (_currentStateVersion >= 38.1350m && _currentStateVersion < 39.0000m))
                {
                    if (kitchenOrder.IsSent)
                    {
                        ordersToAdd = GetLinkedSentKitchenOrders(kitchenQueueIds, kitchenOrder);
                    }
                    else
                    {
                        ordersToAdd = GetLinkedUnsentKitchenOrders(kitchenQueueIds, kitchenOrder);
                    }
                }
                else if ((_currentStateVersion >= 38.1320m && _currentStateVersion < 39.0000m) || _currentStateVersion >= 39.0850m)
                {
                    ordersToAdd = GetLinkedSentKitchenOrders(kitchenQueueIds, kitchenOrder);
                }
                else
                {
                    ordersToAdd = GetKitchenOrdersWithSameOrderIdAndSendNumberInOtherQueues(kitchenQueueIds, kitchenOrder);
                }

                kitchenOrders.AddRange(ordersToAdd);
            }
            return kitchenOrders;
        }

        /// <summary>
        /// Lazy iterator that yields at most one kitchen order per queue, the first whose order id
        /// and send number match. It runs when AddRange enumerates it.
        /// </summary>
        private IEnumerable<IKitchenOrder> GetKitchenOrdersWithSameOrderIdAndSendNumberInOtherQueues(IEnumerable<int> kitchenQueueIds, IKitchenOrder kitchenOrder)
        {
            foreach (var kitchenQueueId in kitchenQueueIds)
            {
                var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);
                var kitchenOrderToBump = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == kitchenOrder.OrderId && i.SendNumber == kitchenOrder.SendNumber);
                if (kitchenOrderToBump != null)
                {
                    yield return kitchenOrderToBump;
                }
            }
        }

        /// <summary>
        /// Collects every kitchen order in the listed queues that reports a link to the given one,
        /// building the list eagerly.
        /// </summary>
        private IEnumerable<IKitchenOrder> GetLinkedSentKitchenOrders(IEnumerable<int> kitchenQueueIds, IKitchenOrder kitchenOrder)
        {
            List<IKitchenOrder> kitchenOrders = new List<IKitchenOrder>();

            foreach (var kitchenQueueId in kitchenQueueIds)
            {
                var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);

                var linkedKitchenOrders = kitchenQueueState.KitchenOrders.Values
                    .Where(i => i.IsLinkedTo(kitchenOrder));

                if (linkedKitchenOrders != null)
                {
                    kitchenOrders.AddRange(linkedKitchenOrders);
                }
            }

            return kitchenOrders;
        }

        /// <summary>
        /// Collects the unsent kitchen orders of the same order in the listed queues, whatever
        /// their send number.
        /// </summary>
        private IEnumerable<IKitchenOrder> GetLinkedUnsentKitchenOrders(IEnumerable<int> kitchenQueueIds, IKitchenOrder kitchenOrder)
        {
            List<IKitchenOrder> kitchenOrders = new List<IKitchenOrder>();

            foreach (var kitchenQueueId in kitchenQueueIds)
            {
                var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);

                var linkedKitchenOrders = kitchenQueueState.KitchenOrders.Values
                    .Where(i => i.OrderId == kitchenOrder.OrderId && !i.IsSent);

                if (linkedKitchenOrders != null)
                {
                    kitchenOrders.AddRange(linkedKitchenOrders);
                }
            }

            return kitchenOrders;
        }
    }
}
