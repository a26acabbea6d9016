/*
 * Keeps one kitchen queue's kitchen orders, the tickets created from register orders, and decides
 * where each sits in the queue. GetOrAddKitchenOrder finds or creates a kitchen order, then
 * SetKitchenQueueIndex places it by priority, rush position or adjacency to related tickets;
 * InsertQueueIndex renumbers the orders behind it. Lookups, moves, voids and id renames work on
 * the same KitchenOrders collection, and item additions reach listeners through the static
 * KitchenQueueOrderUpdated event. Many branches depend on the stored state version, which is fixed
 * by the constructor or by Read. Initialize must supply settings and state before any code that
 * reads them runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.State.EventArguments;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Utility;
using Pos.Settings;

namespace Pos.State
{
    /// <summary>
    /// Holds the kitchen orders of one queue along with the counters used to number new orders and
    /// queue positions. The stored version selects between older and newer rules throughout the
    /// class.
    /// </summary>
    public class KitchenQueueState : IKitchenQueueState, ISerialize
    {
        /// <summary>
        /// Keeps the low 21 bits of a register order id. The masked value becomes the upper part of
        /// a kitchen order id in GenerateKitchenOrderId.
        /// </summary>
        private const int OrderIdMask = 2097151;
        /// <summary>
        /// Compared against decimal thresholds to choose version-specific behaviour. The
        /// parameterless constructor leaves it at zero, which takes the oldest branch of every
        /// check until Read or the two-argument constructor sets it.
        /// </summary>
        private decimal _currentStateVersion;
        /// <summary>
        /// Sequential kitchen order id, used only by the pre-36.004 branch of
        /// GenerateKitchenOrderId.
        /// </summary>
        private int _nextKitchenOrderId;
        /// <summary>
        /// Next free queue position. InsertQueueIndex raises it by one each time it places an
        /// order, whether or not that order goes at the end.
        /// </summary>
        private int _nextKitchenQueueIndex;

        private ILocationSettings _settings;
        private IState _state;

        /// <summary>
        /// Static, so handlers receive updates from every queue instance; QueueId in the arguments
        /// tells the queues apart.
        /// </summary>
        public static event EventHandler<KitchenQueueOrderUpdatedEventArgs> KitchenQueueOrderUpdated;

        public KitchenOrderItems DeletedKitchenOrderItems { get; private set; }
        public int Id { get; private set; }
        public KitchenOrders KitchenOrders { get; set; }
        public Boolean PersistAtEndOfDate { get; set; }
        public Int32 RerouteQueueId { get; set; }

        /// <summary>
        /// Both counters start at 1, which leaves a KitchenQueueIndex of 0 free to mean that an
        /// order has not been placed in the queue yet.
        /// </summary>
        public KitchenQueueState()
        {
            this._nextKitchenOrderId = 1;
            this._nextKitchenQueueIndex = 1;

            this.KitchenOrders = new KitchenOrders();
            this.DeletedKitchenOrderItems = new KitchenOrderItems();
        }

        public KitchenQueueState(Int32 id, Decimal currentStateVersion) : this()
        {
            this.Id = id;
            this._currentStateVersion = currentStateVersion;
        }

        /// <summary>
        /// A kitchen order can take new items if it is unsent. In the listed version ranges a sent
        /// order can also take them while at least one of its items is still unsent. Older versions
        /// reject every sent order.
        /// </summary>
        public Boolean CanKitchenOrderAcceptNewItem(IKitchenOrder kitchenOrder)
        {
            if (this._currentStateVersion >= 39.061m ||
                this._currentStateVersion >= 38.115m &&
                this._currentStateVersion < 39.0m)
            {
                if (kitchenOrder.IsSent)
                {
                    return kitchenOrder.Items.Any(i => !i.IsSent);
                }

                return true;
            }

            return !kitchenOrder.IsSent;
        }

        /// <summary>
        /// Must run before queue placement, priority checks or order naming, since those read
        /// _settings and _state.
        /// </summary>
        public void Initialize(ILocationSettings settings, IState state)
        {
            this._settings = settings;
            this._state = state;
        }

        /// <summary>
        /// From 36.004 the kitchen order id is built from the register order: the masked order id
        /// is shifted left 10 bits, and later tickets for the same order count up from there. For
        /// example, order id 5 gives 5 &lt;&lt; 10 = 5120 for the first ticket. If 5120 already
        /// exists, the max among ids whose value &gt;&gt; 10 is 5 is found and 5121 is returned.
        /// This branch never touches _nextKitchenOrderId.
        /// </summary>
        public Int32 GenerateKitchenOrderId(Int64 orderId)
        {
            if (this._currentStateVersion >= 36.004m)
            {
                Int32 transactionId = (Int32)(orderId & KitchenQueueState.OrderIdMask);

                Int32 kitchenOrderId = this.KitchenOrders.Values.Select(i => i.Id)
                                                                .Where(i => (i >> 10) == transactionId)
                                                                .MaxOrDefault(0);

                if (kitchenOrderId != 0)
                {
                    return (kitchenOrderId + 1);
                }

                return (transactionId << 10);
            }

            return (this._nextKitchenOrderId++);
        }

        /// <summary>
        /// Returns every match as a new list, unlike GetKitchenOrderByOrderIdAndSendNumber, which
        /// returns only the first.
        /// </summary>
        public List<KitchenOrder> GetAllKitchenOrdersByOrderIdAndSendNumber(Int64 orderId, Int16 sendNumber)
        {
            return this.KitchenOrders.Values.Where(i => (i.OrderId == orderId) && (i.SendNumber == sendNumber)).ToList();
        }

        /// <summary>
        /// Classifies an item-added notification. A new item that is the order's only item means
        /// the whole order was added; any other new item is ItemAdded. For an existing item,
        /// ItemSent wins over ItemReleased, which wins over ItemUpdated. The item must already be
        /// in the order, or this throws.
        /// </summary>
        static OrderUpdatedEventArgsAction GetEventArgsAction(KitchenOrder kitchenOrder, KitcheOrderItemAddedEventArgs kitchenOrderItemAddedEventArgs)
        {
            KitchenOrderItem item = kitchenOrder.Items.Find(x => x.Id == kitchenOrderItemAddedEventArgs.KitchenOrderItemId);
            if (item == null)
            {
                throw new InvalidOperationException("KitchenOrderItemAdded fired but item not found in KitchenOrder");
            }

            OrderUpdatedEventArgsAction action;

            if (kitchenOrderItemAddedEventArgs.IsNew)
            {
                if (kitchenOrder.Items.Count != 1)
                {
                    action = OrderUpdatedEventArgsAction.ItemAdded;
                }
                else
                {
                    action = OrderUpdatedEventArgsAction.OrderAdded;
                }
            }
            else
            {
                action = OrderUpdatedEventArgsAction.ItemUpdated;
                if (item.IsReleased)
                {
                    action = OrderUpdatedEventArgsAction.ItemReleased;
                }

                if (item.IsSent)
                {
                    action = OrderUpdatedEventArgsAction.ItemSent;
                }
            }

            return action;
        }

        /// <summary>
        /// Picks a position for a high-priority order: just ahead of the first displayed,
        /// non-rushed, normal-priority order. For example, if such orders sit at 4 and 7, a current
        /// index of 2 is kept, while 5 or 0 becomes 4. When no such order exists, a placed order
        /// keeps its index and an unplaced one gets _nextKitchenQueueIndex.
        /// </summary>
        public Int32 GetHighPriorityOrderQueueIndex(Int32 kitchenOrderId, Int32 currentIndex)
        {
            List<KitchenOrder> kitchenOrders = this.KitchenOrders.Values.ToList();
            // An empty queue puts the order at position 1.
            if (!kitchenOrders.Any())
            {
                return 1;
            }

            List<Int32> normalOrderIndexes = kitchenOrders
                .Where(x => x.Priority == KitchenOrderPriority.Normal && this.IsKitchenOrderDisplayed(x) && !x.OrderRushed)
                .Select(x => x.KitchenQueueIndex)
                .ToList();

            Int32 firstNormalOrderIndex = 0;
            if (normalOrderIndexes.Any())
            {
                firstNormalOrderIndex = normalOrderIndexes.Min();
            }

            if (currentIndex != 0 && (currentIndex < firstNormalOrderIndex || firstNormalOrderIndex == 0))
            {
                return currentIndex;
            }

            if (firstNormalOrderIndex == 0)
            {
                return this._nextKitchenQueueIndex;
            }

            return firstNormalOrderIndex;
        }

        /// <summary>
        /// First looks for the item by its own id among kitchen orders of the given register order.
        /// When includeMovedItems is set, it then searches every kitchen order for an item whose
        /// recorded move target matches, so a moved item can still be found by its new order and
        /// item ids.
        /// </summary>
        public KitchenOrderItem GetKitchenItemFromOrderItemId(Int64 orderId, Int32 orderItemId, Boolean includeMovedItems = false)
        {
            foreach (KitchenOrder kitchenOrder in this.KitchenOrders.Values.Where(i => i.OrderId == orderId))
            {
                foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items)
                {
                    if (kitchenOrderItem.Id == orderItemId)
                    {
                        return kitchenOrderItem;
                    }
                }
            }

            if (includeMovedItems)
            {
                return this.KitchenOrders.Values.SelectMany(kitchenOrder => kitchenOrder.Items)
                                                .FirstOrDefault(kitchenOrderItem => kitchenOrderItem.Moved &&
                                                                                    kitchenOrderItem.MovedOrderId == orderId &&
                                                                                    kitchenOrderItem.MovedOrderItemId == orderItemId);
            }

            return null;
        }

        public KitchenOrder GetKitchenOrderByKitchenOrderId(Int32 kitchenOrderId)
        {
            this.KitchenOrders.TryGetValue(kitchenOrderId, out KitchenOrder kitchenOrder);

            return kitchenOrder;
        }

        /// <summary>
        /// When sent orders are excluded, the listed versions take the first unsent match. Older
        /// versions use SingleOrDefault, which throws if more than one unsent kitchen order shares
        /// the register order id. Passing false returns the first match whether sent or not.
        /// </summary>
        public KitchenOrder GetKitchenOrderByOrderId(Int64 orderId, Boolean notIncludeSentOrder = true)
        {
            KitchenOrder kitchenOrder;

            if (notIncludeSentOrder)
            {
                if (_currentStateVersion >= 37.013m && _currentStateVersion < 38.0m || _currentStateVersion >= 38.002m)
                {
                    kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => (i.OrderId == orderId) && (!i.IsSent));
                }
                else
                {
                    kitchenOrder = this.KitchenOrders.Values.SingleOrDefault(i => (i.OrderId == orderId) && (!i.IsSent));
                }
            }
            else
            {
                kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == orderId);
            }

            return kitchenOrder;
        }

        /// <summary>
        /// Prefers the kitchen order that already holds the given item. In the listed version
        /// ranges it falls back to any kitchen order of the same register order (unsent only, when
        /// excluding sent ones), so callers may get an order without that item.
        /// </summary>
        public KitchenOrder GetKitchenOrderByOrderId(Int64 orderId, Int32 orderItemId, Boolean excludeSentOrders = true)
        {
            KitchenOrder kitchenOrder;

            if (excludeSentOrders)
            {
                kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == orderId &&
                                                                             !i.IsSent &&
                                                                             i.Items.Any(m => m.Id == orderItemId));
                if ((this._currentStateVersion >= 35.037m &&
                     this._currentStateVersion < 36.001m ||
                     (this._currentStateVersion >= 36.053m &&
                      this._currentStateVersion < 37.0m ||
                      this._currentStateVersion >= 37.008m)) && kitchenOrder == null)
                {
                    kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == orderId && !i.IsSent);
                }
            }
            else
            {
                kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == orderId &&
                                                                             i.Items.Any(m => m.Id == orderItemId));
                if (this._currentStateVersion >= 35.037m &&
                    this._currentStateVersion < 36.001m ||
                    (this._currentStateVersion >= 36.053m &&
                     this._currentStateVersion < 37.0m ||
                     this._currentStateVersion >= 37.008m))
                {
                    if (kitchenOrder == null)
                    {
                        kitchenOrder = this.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == orderId);
                    }
                }
            }

            return kitchenOrder;
        }

        public KitchenOrder GetKitchenOrderByOrderIdAndSendNumber(Int64 orderId, Int16 sendNumber)
        {
            return this.KitchenOrders.Values.FirstOrDefault(i => (i.OrderId == orderId) && (i.SendNumber == sendNumber));
        }

        /// <summary>
        /// Reuses a matching kitchen order through TryGetKitchenOrder or creates one, then places
        /// it in the queue. Placement runs for found orders too; InsertKitchenOrderIntoKitchenQueue
        /// leaves already-placed normal orders where they are, so repeated calls do not move them.
        /// </summary>
        public KitchenOrder GetOrAddKitchenOrder(Order order, Int32 kitchenViewId, PrioritizeSubsequentItems subsequentOrderPriority, Boolean isExpediterPrioritized, Boolean isExpediter, Int32 kitchenOrderId, Boolean isOrderBeingEdited = false)
        {
            KitchenOrder kitchenOrder;
            if (order == null)
            {
                // A null order is rejected before any lookup, since TryGetKitchenOrder reads
                // order.Id.
                throw new ArgumentException();
            }

            if (!this.TryGetKitchenOrder(order, isOrderBeingEdited, subsequentOrderPriority, kitchenOrderId, out kitchenOrder))
            {
                kitchenOrder = new KitchenOrder
                {
                    DestinationId = order.DestinationId,
                    Id = this.GenerateKitchenOrderId(order.Id),
                    KitchenQueueId = this.Id,
                    OrderId = order.Id,
                    LoadBalanceKitchenViewId = kitchenViewId,
                };
                
                // From 45.009 the new ticket copies display details from the register order. The
                // name comes from _state, so Initialize must have run.
                if (this._currentStateVersion >= 45.009m)
                {
                    kitchenOrder.FutureOrderPickupTime = order.FutureOrder?.PickupTime;
                    kitchenOrder.HasBalanceAboveZero = (order.Balance > Decimal.Zero);
                    kitchenOrder.IsCustomerAssigned = order.CustomerAssigned;
                    kitchenOrder.IsFutureOrder = (order.FutureOrder != null);
                    kitchenOrder.LaneId = order.LaneId;
                    kitchenOrder.OrderName = this._state.GetOrderName(order.Id);
                    kitchenOrder.OrderNumber = order.Number;
                    kitchenOrder.OwnerId = order.OwnerId;
                    kitchenOrder.PartyId = order.PartyId;
                    kitchenOrder.Source = order.Source;
                    kitchenOrder.Total = order.Total;
                }

                if (this._currentStateVersion >= 39.052m &&
                    this._currentStateVersion < 39.067m ||
                    this._currentStateVersion >= 38.105m &&
                    this._currentStateVersion < 38.122m)
                {
                    kitchenOrder.SendNumber = order.SendCount;
                }

                // Subscribing before adding means item additions made through the new order
                // already raise KitchenQueueOrderUpdated.
                this.SubscribeToKitchenOrderUpdates(kitchenOrder);
                this.KitchenOrders.TryAdd(kitchenOrder.Id, kitchenOrder);
            }

            // An order is placed only if it is sent, or if some kitchen view on this queue shows
            // unsent orders. Before 49.0001 every configured view counts and a null _settings
            // skips that test. Later versions ask ActiveKitchenFilter for the active views only.
            // Prioritizing needs both isExpediter and isExpediterPrioritized.
            if (this._currentStateVersion < 49.0001m)
            {
                if (((_settings != null) && _settings.KitchenViews.Values.Any(kv => kv.QueueId == kitchenOrder.KitchenQueueId && _state.KitchenQueues.GetById(kv.QueueId).ShowUnsentOrders)) ||
                    kitchenOrder.IsSent)
                {
                    Boolean prioritized = (isExpediter && isExpediterPrioritized);

                    this.SetKitchenQueueIndex(kitchenOrder, order, prioritized, subsequentOrderPriority);
                }
            }
            else if (this._currentStateVersion >= 49.0001m)
            {
                if (ActiveKitchenFilter.GetActiveKitchenViews(this._state, _settings).Any(kv => kitchenOrder.KitchenQueueId == kv.Value.QueueId && _state.KitchenQueues.GetById(kv.Value.QueueId).ShowUnsentOrders) ||
                    kitchenOrder.IsSent)
                {
                    Boolean prioritized = (isExpediter && isExpediterPrioritized);
                    this.SetKitchenQueueIndex(kitchenOrder, order, prioritized, subsequentOrderPriority);
                }
            }

            return kitchenOrder;
        }

        /// <summary>
        /// An order is High priority only when prioritizing is allowed, settings and state are
        /// present, the order has entries, and every active item routes to this queue alone or to
        /// no queue. For example, an item routed to queues 2 and 3, or to queue 2 when this queue
        /// is 3, makes the order Normal.
        /// </summary>
        private KitchenOrderPriority GetOrderPriority(Order order, Boolean canBePrioritized, Int32 queueId)
        {
            if (!canBePrioritized || (_settings == null) || (_state == null))
            {
                return KitchenOrderPriority.Normal;
            }

            foreach (OrderItem orderItem in order.Entries.GetItems(GetItemOptions.Active))
            {
                Item item = this._settings.Items.GetById(orderItem.ItemId);
                List<Int32> itemKitchenQueueIds = this._state.GetItemKitchenQueueIdsIncludingReroute(order, item, order.DestinationId).ToList();

                if (itemKitchenQueueIds.Count != 0)
                {
                    if ((itemKitchenQueueIds.Count > 1) || (itemKitchenQueueIds.First() != queueId))
                    {
                        return KitchenOrderPriority.Normal;
                    }
                }
            }

            if (order.Entries.Count > 0)
            {
                return KitchenOrderPriority.High;
            }

            return KitchenOrderPriority.Normal;
        }

        /// <summary>
        /// Finds the unbumped ticket of the same register order with the highest queue position,
        /// excluding the order being placed. From 39.096 recalled tickets are skipped too.
        /// </summary>
        private IKitchenOrder GetRelatedOrderWhenPrioritizeSubsequentSentItemsOptionIsAdjacent(KitchenOrders kitchenOrders, Int64 registerOrderId, Int32 kitchenOrderId)
        {
            if (this._currentStateVersion >= 39.096m)
            {
                return kitchenOrders.Values.Where(x => x.IsBumped == false &&
                                                       x.IsRecalled == false &&
                                                       x.OrderId == registerOrderId &&
                                                       x.Id != kitchenOrderId).OrderBy(x => x.KitchenQueueIndex).LastOrDefault();
            }

            return kitchenOrders.Values.Where(x => x.IsBumped == false &&
                                                   x.OrderId == registerOrderId &&
                                                   x.Id != kitchenOrderId).OrderBy(x => x.KitchenQueueIndex).LastOrDefault();
        }

        /// <summary>
        /// Returns the active (not bumped, not recalled) kitchen order of the register order with
        /// the highest queue index. In Merged mode or while editing, sent state does not matter. An
        /// edit with no active ticket falls back to any ticket, bumped or recalled included.
        /// Otherwise only tickets that CanKitchenOrderAcceptNewItem are considered.
        /// </summary>
        public KitchenOrder GetTheLastAssociatedKitchenOrderByOrderId(Int64 orderId, PrioritizeSubsequentItems prioritizeSubsequentItems, Boolean isOrderBeingEdited)
        {
            List<KitchenOrder> allAssociatedOrders = this.KitchenOrders.Values.Where(i => i.OrderId == orderId &&
                                                                                          !i.IsBumped &&
                                                                                          !i.IsRecalled).ToList();

            if (prioritizeSubsequentItems == PrioritizeSubsequentItems.Merged || isOrderBeingEdited)
            {
                if (isOrderBeingEdited && allAssociatedOrders.Count == 0)
                {
                    return this.KitchenOrders.Values.Where(i => i.OrderId == orderId).OrderBy(i => i.KitchenQueueIndex).LastOrDefault();
                }

                return allAssociatedOrders.OrderBy(i => i.KitchenQueueIndex).LastOrDefault();
            }

            return allAssociatedOrders.Where(i => this.CanKitchenOrderAcceptNewItem(i)).OrderBy(i => i.KitchenQueueIndex).LastOrDefault();
        }

        /// <summary>
        /// Leaves placed normal-priority orders alone. In Adjacent mode an unplaced order goes
        /// right after the last related ticket of the same register order. A high-priority order
        /// with no adjacent slot uses GetHighPriorityOrderQueueIndex and moves only if that index
        /// differs from its current one. Any remaining case ends in InsertQueueIndex, where index 0
        /// means append.
        /// </summary>
        private void InsertKitchenOrderIntoKitchenQueue(IKitchenOrder kitchenOrder, PrioritizeSubsequentItems priorityType)
        {
            Int32 index = 0;
            Int32 kitchenQueueIndex = kitchenOrder.KitchenQueueIndex;
            if (kitchenQueueIndex != 0 && kitchenOrder.Priority != KitchenOrderPriority.High)
            {
                return;
            }

            if (priorityType == PrioritizeSubsequentItems.Adjacent && kitchenQueueIndex == 0)
            {
                IKitchenOrder associatedRegisterOrder = this.GetRelatedOrderWhenPrioritizeSubsequentSentItemsOptionIsAdjacent(this.KitchenOrders, kitchenOrder.OrderId, kitchenOrder.Id);
                if (associatedRegisterOrder != null)
                {
                    index = associatedRegisterOrder.KitchenQueueIndex + 1;
                }
            }

            if (kitchenOrder.Priority == KitchenOrderPriority.High && index == 0)
            {
                index = this.GetHighPriorityOrderQueueIndex(kitchenOrder.Id, kitchenOrder.KitchenQueueIndex);
                if (index != kitchenQueueIndex)
                {
                    this.InsertQueueIndex(index, kitchenOrder);
                    return;
                }
            }

            if (kitchenQueueIndex != 0 && kitchenQueueIndex == index)
            {
                return;
            }

            this.InsertQueueIndex(index, kitchenOrder);
        }

        /// <summary>
        /// Index 0 appends at _nextKitchenQueueIndex. Any other index, if held by a different
        /// order, first shifts every order at or above it up by one. For example, with orders at 1,
        /// 2 and 3 and next = 4, inserting at 2 moves the others to 1, 3 and 4, gives the order 2,
        /// and sets next to 5.
        /// </summary>
        private void InsertQueueIndex(Int32 index, IKitchenOrder order)
        {
            if (index == 0)
            {
                order.KitchenQueueIndex = this._nextKitchenQueueIndex;
                this._nextKitchenQueueIndex += 1;
            }
            else
            {
                List<KitchenOrder> updatedOrders = this.KitchenOrders.Values.ToList();

                KitchenOrder existingOrder = updatedOrders.Find(x => x.KitchenQueueIndex == index);
                if (existingOrder != null && existingOrder.Id != order.Id)
                {
                    updatedOrders.Where(x => x.KitchenQueueIndex >= index).ForEach(x => x.KitchenQueueIndex++);
                }

                order.KitchenQueueIndex = index;
                this._nextKitchenQueueIndex += 1;
            }
        }

        /// <summary>
        /// An order counts as displayed when it is not bumped and either it is sent or a kitchen
        /// view on its queue shows unsent orders. This reads _settings and _state without a null
        /// check.
        /// </summary>
        private Boolean IsKitchenOrderDisplayed(IKitchenOrder kitchenOrder)
        {
            return
                !kitchenOrder.IsBumped &&
                (
                    _settings.KitchenViews.Values.Any(kv =>
                                                          kv.QueueId == kitchenOrder.KitchenQueueId && _state.KitchenQueues.GetById(kv.QueueId).ShowUnsentOrders
                                                     ) || kitchenOrder.IsSent
                );
        }

        /// <summary>
        /// Marks the kitchen item as moved to the target order and item, and keeps it in its
        /// original kitchen order. Only the narrow version windows below also remove it. Because
        /// lookup includes moved items, an item already moved can be found again by its target ids
        /// and moved on.
        /// </summary>
        public Boolean MoveOrderItem(Int64 fromOrderId, Int32 fromOrderItemId, Int64 toOrderId, Int32 toOrderItemId)
        {
            KitchenOrderItem kitchenOrderItem = GetKitchenItemFromOrderItemId(fromOrderId, fromOrderItemId, true);
            if (kitchenOrderItem == null)
            {
                return false;
            }

            kitchenOrderItem.Moved = true;
            kitchenOrderItem.MovedOrderId = toOrderId;
            kitchenOrderItem.MovedOrderItemId = toOrderItemId;

            if (this._currentStateVersion >= 38.0m
                    ? (this._currentStateVersion >= 38.016m && this._currentStateVersion < 38.023m)
                    : (this._currentStateVersion >= 37.026m && this._currentStateVersion < 37.027m))
            {
                this.GetKitchenOrderByOrderId(fromOrderId, fromOrderItemId, false).RemoveItem(kitchenOrderItem.Id);
            }

            return true;
        }

        /// <summary>
        /// Only notifications raised by a KitchenOrder are forwarded; other senders are ignored.
        /// </summary>
        private void OnKitchenOrderItemAdded(object sender, KitcheOrderItemAddedEventArgs kitchenOrderItemAddedEventArgs)
        {
            if (sender is KitchenOrder kitchenOrder)
            {
                OrderUpdatedEventArgsAction eventArgsAction = GetEventArgsAction(kitchenOrder, kitchenOrderItemAddedEventArgs);

                KitchenQueueState.KitchenQueueOrderUpdated?.Invoke(this, new KitchenQueueOrderUpdatedEventArgs
                {
                    QueueId = this.Id,
                    Action = eventArgsAction,
                    KitchenOrderId = kitchenOrder.Id,
                    KitchenOrderItemId = kitchenOrderItemAddedEventArgs.KitchenOrderItemId,
                    DestinationId = kitchenOrder.DestinationId
                });
            }
        }

        /// <summary>
        /// Reads fields in exactly the order Write writes them, starting with the version, so the
        /// version-gated rules follow the version stored in the data.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this._currentStateVersion = reader.ReadDecimal();

            this.Id = reader.ReadInt32();
            this._nextKitchenOrderId = reader.ReadInt32();
            this._nextKitchenQueueIndex = reader.ReadInt32();

            this.KitchenOrders = reader.ReadObject<KitchenOrders>();
            this.DeletedKitchenOrderItems = reader.ReadObject<KitchenOrderItems>();
            this.PersistAtEndOfDate = reader.ReadBoolean();
            this.RerouteQueueId = reader.ReadInt32();

            // Event handlers are not part of the stored data, so every loaded order is subscribed
            // again here.
            foreach (KeyValuePair<int, KitchenOrder> kitchenOrder in this.KitchenOrders)
            {
                this.SubscribeToKitchenOrderUpdates(kitchenOrder.Value);
            }
        }

        /// <summary>
        /// Only in the two listed version windows does a kitchen order emptied by this removal get
        /// removed as well; elsewhere empty orders stay in the queue.
        /// </summary>
        public Boolean RemoveItem(Int32 kitchenOrderId, Int32 itemId)
        {
            Boolean result = this.KitchenOrders[kitchenOrderId].RemoveItem(itemId);

            if ((this._currentStateVersion >= 37.012m
                    && this._currentStateVersion < 37.014m)
                    || this._currentStateVersion >= 38.001m
                    && this._currentStateVersion < 38.002m)
            {
                if (this.KitchenOrders[kitchenOrderId].Items.Count == 0)
                {
                    this.RemoveKitchenOrder(kitchenOrderId);
                }
            }

            return result;
        }

        /// <summary>
        /// Unsubscribing stops a removed order from raising queue updates if it is still used
        /// elsewhere.
        /// </summary>
        public Boolean RemoveKitchenOrder(Int32 kitchenOrderId)
        {
            if (this.KitchenOrders.TryRemove(kitchenOrderId, out KitchenOrder kitchenOrder) && kitchenOrder != null)
            {
                kitchenOrder.KitchenOrderItemAdded -= this.OnKitchenOrderItemAdded;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the priority first, because both placement paths read it. Rushed register orders go
        /// to their targeted cell; others use the normal insertion rules.
        /// </summary>
        public void SetKitchenQueueIndex(IKitchenOrder kitchenOrder, Order order, Boolean canBePrioritized, PrioritizeSubsequentItems subsequentOrderPriority)
        {
            kitchenOrder.Priority = this.GetOrderPriority(order, canBePrioritized, this.Id);

            if (order.OrderRushed)
            {
                this.SetRushOrderKitchenQueueIndex(kitchenOrder, order.CellDestination);
            }
            else
            {
                this.InsertKitchenOrderIntoKitchenQueue(kitchenOrder, subsequentOrderPriority);
            }
        }

        /// <summary>
        /// Acts only on recalled orders that have a recall time recorded. Such an order moves to
        /// the lowest index among displayed, non-rushed orders if it sits behind that index. For
        /// example, with displayed orders at 3 and 6, a recalled order at 9 is inserted at 3 and
        /// the others shift up.
        /// </summary>
        public void SetLastRecalledOrderKitchenQueueIndex(IKitchenOrder kitchenOrder)
        {
            if (!kitchenOrder.IsRecalled || kitchenOrder.LastRecallTimeWithRecallLastBumpedBehavior == DateTime.MinValue)
            {
                return;
            }

            List<KitchenOrder> updatedOrders = this.KitchenOrders.Values.ToList();
            if (!updatedOrders.Any())
            {
                return;
            }

            List<KitchenOrder> defaultOrders = updatedOrders.Where(x => IsKitchenOrderDisplayed(x) && !x.OrderRushed).ToList();
            if (defaultOrders.Any())
            {
                Int32 index = defaultOrders.Min(x => x.KitchenQueueIndex);
                if (kitchenOrder.KitchenQueueIndex <= index)
                {
                    return;
                }

                this.InsertQueueIndex(index, kitchenOrder);
            }
        }

        /// <summary>
        /// Places a rush order at a 1-based display cell, so targetedCellPosition must be at least
        /// 1. For example, with displayed indexes 3, 5, 8 and 10 and target 2, the slot is 5. If
        /// other rushed orders sit at 3 and 8, it goes after them, at 9. An order already at or
        /// ahead of that slot is not moved.
        /// </summary>
        public void SetRushOrderKitchenQueueIndex(IKitchenOrder kitchenOrder, Int32 targetedCellPosition)
        {
            List<KitchenOrder> updatedOrders = this.KitchenOrders.Values.ToList();
            if (!updatedOrders.Any())
            {
                return;
            }

            Int32 currentIndex = kitchenOrder.KitchenQueueIndex;

            List<KitchenOrder> listOfDisplayedOrders;

            // From 39.095 displayed orders are sorted by queue index, so the cell position counts
            // screen order. Older versions use the collection's own order.
            if (this._currentStateVersion >= 39.095m)
            {
                listOfDisplayedOrders = updatedOrders.Where(IsKitchenOrderDisplayed).OrderBy(i => i.KitchenQueueIndex).ToList();
            }
            else
            {
                listOfDisplayedOrders = updatedOrders.Where(IsKitchenOrderDisplayed).ToList();
            }

            Int32 index;
            // If there are fewer displayed orders than the target cell, an unplaced order is
            // appended and a placed order stays where it is.
            if (listOfDisplayedOrders.Count < targetedCellPosition)
            {
                if (currentIndex != 0)
                {
                    return;
                }

                index = this._nextKitchenQueueIndex;
                this.InsertQueueIndex(index, kitchenOrder);
                return;
            }

            index = listOfDisplayedOrders[targetedCellPosition-1].KitchenQueueIndex;

            if (currentIndex != 0 && currentIndex <= index)
            {
                return;
            }

            // Other rushed orders keep their places ahead of this one; the order itself is
            // excluded by its current index.
            List<Int32> indexes = listOfDisplayedOrders.Where(x => x.OrderRushed && x.KitchenQueueIndex != currentIndex).Select(x => x.KitchenQueueIndex).ToList();

            if (indexes.Any())
            {
                Int32 max = indexes.Max();

                if (currentIndex != 0 && currentIndex <= max)
                {
                    return;
                }

                index = max + 1;
            }

            this.InsertQueueIndex(index, kitchenOrder);
        }

        /// <summary>
        /// Removing before adding keeps a single subscription when this is called repeatedly for
        /// the same order.
        /// </summary>
        private void SubscribeToKitchenOrderUpdates(IKitchenOrder kitchenOrder)
        {
            if (kitchenOrder == null)
            {
                return;
            }

            kitchenOrder.KitchenOrderItemAdded -= this.OnKitchenOrderItemAdded;
            kitchenOrder.KitchenOrderItemAdded += this.OnKitchenOrderItemAdded;
        }

        /// <summary>
        /// In newer versions a nonzero kitchenOrderId is looked up directly. Depending on version,
        /// recalled orders are accepted always, only while editing, or never. A miss falls back to
        /// the last associated ticket. Versions before 38.101, and 39.0 up to 39.001, use the
        /// single unsent order for the register order.
        /// </summary>
        public Boolean TryGetKitchenOrder(Order order, Boolean isOrderBeingEdited, PrioritizeSubsequentItems prioritizeSubsequentItems, Int32 kitchenOrderId, out KitchenOrder existingKitchenOrder)
        {
            if (this._currentStateVersion >= 38.101m &&
                this._currentStateVersion < 39.0m ||
                this._currentStateVersion >= 39.001m)
            {
                if (kitchenOrderId != 0)
                {
                    if (this._currentStateVersion >= 38.126m &&
                        this._currentStateVersion < 39.0m ||
                        this._currentStateVersion >= 39.071m)
                    {
                        existingKitchenOrder = this.KitchenOrders.Values.FirstOrDefault(x => x.Id == kitchenOrderId);
                    }
                    else if (this._currentStateVersion >= 38.107m)
                    {
                        existingKitchenOrder = this.KitchenOrders.Values.FirstOrDefault(x => (x.IsRecalled == false || isOrderBeingEdited) &&
                                                                                             x.Id == kitchenOrderId);
                    }
                    else
                    {
                        existingKitchenOrder = this.KitchenOrders.Values.FirstOrDefault(x => x.IsRecalled == false && x.Id == kitchenOrderId);
                    }

                    if (existingKitchenOrder != null)
                    {
                        return true;
                    }
                }

                existingKitchenOrder = this.GetTheLastAssociatedKitchenOrderByOrderId(order.Id, prioritizeSubsequentItems, isOrderBeingEdited);
            }
            else
            {
                existingKitchenOrder = this.GetKitchenOrderByOrderId(order.Id, true);
            }

            return existingKitchenOrder != null;
        }

        /// <summary>
        /// Renames an order item id within every kitchen order of the register order. From 43.009,
        /// items that point to it through CompositeOrderItemId are updated too.
        /// </summary>
        public void UpdateKitchenOrderItemId(Int64 orderId, Int32 originalOrderItemId, Int32 newOrderItemId)
        {
            foreach (var kitchenOrder in this.KitchenOrders.Values.Where(i => i.OrderId == orderId))
            {

                if (this._currentStateVersion >= 43.009m)
                {
                    foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items.Where(kvp => kvp.CompositeOrderItemId == originalOrderItemId))
                    {
                        kitchenOrderItem.CompositeOrderItemId = newOrderItemId;
                    }
                }

                KitchenOrderItem existingOrderItem = kitchenOrder.Items.GetById(originalOrderItemId);
                if (existingOrderItem != null)
                {
                    // From 44.011 the item is removed under its old id and added again after the
                    // rename, so the collection is reindexed under its new id.
                    if (this._currentStateVersion >= 44.011m)
                    {
                        KitchenOrderItem updatedOrderItem = kitchenOrder.Items.Find(x => x.Id == originalOrderItemId);
                        if (updatedOrderItem != null)
                        { 
                            kitchenOrder.Items.Remove(updatedOrderItem);
                        }
                    }

                    existingOrderItem.Id = newOrderItemId;

                    if (this._currentStateVersion >= 44.011m)
                    {
                        kitchenOrder.Items.AddItem(existingOrderItem);
                    }
                }
            }
        }

        /// <summary>
        /// Moves all kitchen orders of one register order id to a new id. Items whose MovedOrderId
        /// holds the old id are left as they are.
        /// </summary>
        public void UpdateKitchenOrdersWithOrderId(Int64 originalOrderId, Int64 newOrderId)
        {
            foreach (var kitchenOrder in this.KitchenOrders.Values.Where(i => i.OrderId == originalOrderId))
            {
                kitchenOrder.OrderId = newOrderId;
            }
        }

        /// <summary>
        /// Marks the item voided but keeps it in its kitchen order. Moved items are found by their
        /// target ids as well.
        /// </summary>
        public Boolean VoidOrderItem(Int64 orderId, Int32 orderItemId)
        {
            KitchenOrderItem kitchenOrderItem = GetKitchenItemFromOrderItemId(orderId, orderItemId, true);
            if (kitchenOrderItem == null)
            {
                return false;
            }

            kitchenOrderItem.Voided = true;

            return true;
        }

        /// <summary>
        /// The field order here must stay the same as in Read, since the stored data carries no
        /// field names.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this._currentStateVersion);

            writer.WriteInt32(this.Id);
            writer.WriteInt32(this._nextKitchenOrderId);
            writer.WriteInt32(this._nextKitchenQueueIndex);

            writer.WriteObject(this.KitchenOrders);
            writer.WriteObject(this.DeletedKitchenOrderItems);
            writer.WriteBoolean(this.PersistAtEndOfDate);
            writer.WriteInt32(this.RerouteQueueId);
        }
    }
}
