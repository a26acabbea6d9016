/*
 * Removes one order item, and for some state versions its child items, from its kitchen order on
 * each kitchen queue, but only when the item belongs to a video group. The public Execute
 * overloads only build the set of queue ids to skip. They then share one Process path, which walks
 * the queue states, finds the order's kitchen order in each one and hands it to the removal
 * routine. Which lookup and removal steps run depends on numeric state versions: some branches
 * read the version given to the constructor and others read the version on the state. The caller
 * gets back a map from kitchen queue id to the kitchen order id that was touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.Settings;

namespace Pos.State.Processing.Tasks
{
    public class RemoveItemFromKitchenQueueTask
    {
        private readonly IState _state;
        /// <summary>
        /// This is the version given at construction. Many branches compare against it rather than
        /// _state.CurrentStateVersion, so the two can choose different paths when they differ.
        /// </summary>
        private readonly decimal _stateVersion;
        private readonly ILocationSettings _settings;

        public RemoveItemFromKitchenQueueTask(IState state, decimal stateVersion, ILocationSettings settings)
        {
            _state = state;
            _stateVersion = stateVersion;
            _settings = settings;
        }

        /// <summary>
        /// Executes the remove item from kitchen queue task.
        /// </summary>
        /// <param name="order">The Order.</param>
        /// <param name="orderItem">The OrderItem.</param>
        public void Execute(Order order, OrderItem orderItem, bool isUpdating = false)
        {
            // This overload discards the map of touched kitchen orders.
            this.Process(order, orderItem, new HashSet<int>(), isUpdating, out Dictionary<int, int> kitchenOrders);
        }

        /// <summary>
        /// Executes the remove item from kitchen queue task.
        /// </summary>
        /// <param name="order">The Order.</param>
        /// <param name="orderItem">The OrderItem.</param>
        /// <param name="kitchenQueueIdsToIgnore">The KitchenQueueIdsToIgnore.</param>
        public void Execute(Order order, OrderItem orderItem, HashSet<int> kitchenQueueIdsToIgnore, bool isUpdating = false)
        {
            this.Process(order, orderItem, kitchenQueueIdsToIgnore, isUpdating, out Dictionary<int, int> kitchenOrders);
        }

        /// <summary>
        /// Executes the remove item from kitchen queue task.
        /// </summary>
        /// <param name="order">The Order.</param>
        /// <param name="orderItem">The OrderItem.</param>
        /// <param name="kitchenOrdersByQueueId">The Dictionary with KitchenQueue.Id as Key and KitchenOrder.Id as Value.</param>
        /// <param name="matchingShowUnsentOrderValue">Optional value to specify if the kitchen queues with KitchenQueue.ShowUnsentOrders being true/false should be removed from for removing the kitchen orders/order items;
        /// <para>if this value is null, the kitchen orders will be matched against all kitchen queues.</para></param>
        public void Execute(Order order, OrderItem orderItem, out Dictionary<int, int> kitchenOrdersByQueueId, bool? matchingShowUnsentOrderValue, bool isUpdating = false)
        {
            // When matchingShowUnsentOrderValue is null the set stays empty, so every queue is
            // processed.
            var excludedKitchenQueueIds = new HashSet<int>();

            if (matchingShowUnsentOrderValue != null)
            {
                // Walks the queue ids in the location settings, looks each one up in the state and
                // excludes queues whose ShowUnsentOrders differs from the wanted value. For
                // example, passing true leaves only the queues that show unsent orders.
                foreach (var locationKitchenQueueId in _settings.KitchenQueues.Keys)
                {
                    var locationKitchenQueue = _state.KitchenQueues.GetById(locationKitchenQueueId);

                    if (locationKitchenQueue.ShowUnsentOrders != (matchingShowUnsentOrderValue).GetValueOrDefault())
                    {
                        excludedKitchenQueueIds.Add(locationKitchenQueueId);
                    }
                }
            }

            this.Process(order, orderItem, excludedKitchenQueueIds, isUpdating, out kitchenOrdersByQueueId);
        }

        private void Process(Order order, OrderItem orderItem, HashSet<int> kitchenQueueIdsToIgnore, bool isUpdating, out Dictionary<int, int> kitchenOrdersByQueueId)
        {
            // The map is always created fresh, so an unknown item, or an item without a video
            // group, returns it empty.
            kitchenOrdersByQueueId = new Dictionary<int, int>();

            var item = _settings.Items.GetById(orderItem.ItemId);
            if (item == null)
            {
                return;
            }

            // An item with video group id 0 is never removed from any queue. An item whose video
            // group is not found in settings throws instead of being skipped.
            if (item.VideoGroupId != default(int))
            {
                var videoGroup = _settings.VideoGroups.GetById(item.VideoGroupId);
                if (videoGroup == null)
                {
                    throw new InvalidKitchenVideoGroupException();
                }

                foreach (var locationKitchenQueueId in _state.KitchenQueues.Keys)
                {
                    if (kitchenQueueIdsToIgnore.Contains(locationKitchenQueueId))
                    {
                        continue;
                    }

                    var kitchenQueueState = _state.GetKitchenQueueState(locationKitchenQueueId);

                    if (kitchenQueueState == null)
                    {
                        continue;
                    }

                    var kitchenOrder = this.GetKitchenOrderInKitchenQueueState(order, orderItem, kitchenQueueState);

                    // In these version ranges the queue is recorded whenever a kitchen order
                    // exists, before removal and whatever its result. The other ranges record only
                    // on a successful removal, inside RemoveKitchenOrderItem. The two sets of
                    // ranges do not overlap, so a queue cannot be added twice in one pass.
                    if (_stateVersion < 38.1260M || (_stateVersion >= 39.0000M && _stateVersion < 39.0710M))
                    {
                        if (kitchenOrder != null)
                        {
                            kitchenOrdersByQueueId.Add(locationKitchenQueueId, kitchenOrder.Id);
                        }
                    }

                    this.RemoveKitchenOrderItem(order, orderItem, kitchenQueueState, kitchenOrder, isUpdating, ref kitchenOrdersByQueueId);
                }
            }
        }

        private IKitchenOrder GetKitchenOrderInKitchenQueueState(Order order, OrderItem orderItem, IKitchenQueueState kitchenQueueState)
        {
            IKitchenOrder kitchenOrder;
            // Below 35.0070, production states are excluded from the lookup.
            bool excludeProductionStates = _state.CurrentStateVersion < 35.0070M;

            // The condition amounts to CurrentStateVersion >= 35.0110, where the lookup also
            // narrows by order item id. For example, 35.0100 uses the order-id-only lookup and
            // includes production states, because 35.0100 >= 35.0070.
            if (_state.CurrentStateVersion >= 36.0010M || (_state.CurrentStateVersion >= 35.0110M && _state.CurrentStateVersion < 36.0010M))
            {
                kitchenOrder = kitchenQueueState.GetKitchenOrderByOrderId(order.Id, orderItem.Id, excludeProductionStates);
            }
            else
            {
                kitchenOrder = kitchenQueueState.GetKitchenOrderByOrderId(order.Id, excludeProductionStates);
            }

            return kitchenOrder;
        }

        private void RemoveKitchenOrderItem(Order order, OrderItem orderItem, IKitchenQueueState kitchenQueueState, IKitchenOrder kitchenOrder, bool isUpdating, ref Dictionary<int, int> kitchenOrdersByQueueId)
        {
            if (kitchenOrder != null)
            {
                // Older versions edit the kitchen order's item list directly, removing the item
                // and every item whose OriginalParentId points at it. ToList takes a snapshot of
                // the matches, so removing from the list does not disturb the enumeration.
                if (_state.CurrentStateVersion < 37.0280M || (_state.CurrentStateVersion >= 38.0000M && _state.CurrentStateVersion < 38.0240M))
                {
                    var kitchenOrderItems = kitchenOrder.Items.Where(i => i.Id == orderItem.Id || i.OriginalParentId == orderItem.Id).ToList();

                    foreach (var kitchenOrderItem in kitchenOrderItems)
                    {
                        var existingKitchenOrderItem = kitchenOrder.Items.Find(x => x.Id == kitchenOrderItem.Id);
                        if (existingKitchenOrderItem != null)
                        {
                            kitchenOrder.Items.Remove(existingKitchenOrderItem);
                        }
                    }
                }
                else
                {
                    // Newer versions fetch the item through the queue state and remove it there,
                    // by kitchen order id and item id.
                    var kitchenOrderItem = kitchenQueueState.GetKitchenItemFromOrderItemId(order.Id, orderItem.Id, true);

                    if (kitchenOrderItem != null)
                    {
                        // Only these ranges use the removal result, recording the queue against
                        // the item's own KitchenOrderId. The inner removal returns a real result
                        // for all of them, because they lie inside its 38.1010 and 39.0060 ranges.
                        if ((_stateVersion >= 38.1260M && _stateVersion < 39.0000M) || _stateVersion >= 39.0710M)
                        {
                            if (this.RemoveKitchenOrderItem(kitchenQueueState, kitchenOrderItem, isUpdating))
                            {
                                this.TryAddStateAndKitchenOrderPair(kitchenQueueState.Id, kitchenOrderItem.KitchenOrderId, ref kitchenOrdersByQueueId);
                            }
                        }
                        else
                        {
                            this.RemoveKitchenOrderItem(kitchenQueueState, kitchenOrderItem, isUpdating);
                        }
                    }

                    // This is a fallback for when neither the queue state nor the kitchen order
                    // holds the item itself. Its children, found by OriginalParentId, are removed
                    // one by one and recorded against this kitchen order.
                    if (_stateVersion >= 38.0250M || (_stateVersion >= 37.0290M && _stateVersion < 38.0000M))
                    {
                        if (kitchenOrderItem == null && kitchenOrder.Items.All(x => x.Id != orderItem.Id))
                        {
                            var kitchenOrderItems = kitchenOrder.Items.Where(x => x.OriginalParentId == orderItem.Id).ToList();

                            foreach (var kitchenOrderItemChild in kitchenOrderItems)
                            {
                                if ((_stateVersion >= 38.1260M && _stateVersion < 39.0000M) || _stateVersion >= 39.0710M)
                                {
                                    if (this.RemoveKitchenOrderItem(kitchenQueueState, kitchenOrderItemChild, isUpdating))
                                    {
                                        this.TryAddStateAndKitchenOrderPair(kitchenQueueState.Id, kitchenOrder.Id, ref kitchenOrdersByQueueId);
                                    }
                                }
                                else
                                {
                                    this.RemoveKitchenOrderItem(kitchenQueueState, kitchenOrderItemChild, isUpdating);
                                }
                            }
                        }
                    }
                }

                // In these narrow version ranges, a kitchen order left with no items is removed
                // from the queue state entirely.
                if (((_stateVersion >= 37.0120M && _stateVersion < 37.0140M) || (_stateVersion >= 38.0010M && _stateVersion < 38.0020M)) && kitchenOrder.Items.Count == 0)
                {
                    kitchenQueueState.RemoveKitchenOrder(kitchenOrder.Id);
                }
            }
            else if (_state.CurrentStateVersion >= 36.0010M || (_state.CurrentStateVersion >= 35.0120M && _state.CurrentStateVersion < 36.0010M))
            {
                var kitchenOrderItem = kitchenQueueState.GetKitchenItemFromOrderItemId(order.Id, orderItem.Id, true);

                if (kitchenOrderItem != null)
                {
                    // From 35.0140 the item's own Sent flag decides. Before that the order's Sent
                    // flag decides, so an item stays whenever the order counts as sent.
                    bool isUnsentInKitchen = _state.CurrentStateVersion >= 35.0140M ? !orderItem.Sent : !order.Sent;

                    if (isUnsentInKitchen)
                    {
                        this.RemoveKitchenOrderItem(kitchenQueueState, kitchenOrderItem, isUpdating);
                    }
                }
            }
        }

        /// <summary>
        /// Throws on a null argument. Returns true only in the version ranges below that keep
        /// RemoveItem's result, and only when that result reported a removal.
        /// </summary>
        private bool RemoveKitchenOrderItem(IKitchenQueueState kitchenQueueState, IKitchenOrderItem kitchenOrderItem, bool isUpdating)
        {
            bool wasRemoved = false;

            if (kitchenQueueState == null)
            {
                throw new ArgumentNullException(nameof(kitchenQueueState));
            }

            if (kitchenOrderItem == null)
            {
                throw new ArgumentNullException(nameof(kitchenOrderItem));
            }

            // Before 38.1010, and from 39.0000 up to 39.0060, RemoveItem still runs but its result
            // is ignored and this method returns false.
            if ((_stateVersion >= 38.1010M && _stateVersion < 39.0000M) || _stateVersion >= 39.0060M)
            {
                wasRemoved = kitchenQueueState.RemoveItem(kitchenOrderItem.KitchenOrderId, kitchenOrderItem.Id);

                if (wasRemoved)
                {
                    // When updating, the removed item is kept in DeletedKitchenOrderItems. Any
                    // earlier entry with the same id is replaced, so each id appears there once.
                    if ((_stateVersion >= 38.1310M && _stateVersion < 39.0000M) || _stateVersion >= 39.0770M)
                    {
                        if (kitchenOrderItem is KitchenOrderItem deletedKitchenOrderItem && isUpdating)
                        {
                            if (kitchenQueueState.DeletedKitchenOrderItems.Any(x => x.Id == deletedKitchenOrderItem.Id))
                            {
                                var existingKitchenOrderItem = kitchenQueueState.DeletedKitchenOrderItems.Find(x => x.Id == deletedKitchenOrderItem.Id);

                                if (existingKitchenOrderItem != null)
                                {
                                    kitchenQueueState.DeletedKitchenOrderItems.Remove(existingKitchenOrderItem);
                                }
                            }

                            kitchenQueueState.DeletedKitchenOrderItems.AddItem(deletedKitchenOrderItem);
                        }
                    }
                    else if (_stateVersion >= 38.1280M && _stateVersion < 38.1310M)
                    {
                        // In this range, only items that KitchenOrderItemCanBeRemoved rejects
                        // (bumped, not being edited and not recalled) are kept in the deleted
                        // list.
                        if (kitchenOrderItem is KitchenOrderItem deletedKitchenOrderItem && isUpdating && !KitchenOrderItemCanBeRemoved(kitchenOrderItem))
                        {
                            if (kitchenQueueState.DeletedKitchenOrderItems.Any(x => x.Id == deletedKitchenOrderItem.Id))
                            {
                                var existingKitchenOrderItem = kitchenQueueState.DeletedKitchenOrderItems.Find(x => x.Id == deletedKitchenOrderItem.Id);

                                if (existingKitchenOrderItem != null)
                                {
                                    kitchenQueueState.DeletedKitchenOrderItems.Remove(existingKitchenOrderItem);
                                }
                            }

                            kitchenQueueState.DeletedKitchenOrderItems.AddItem(deletedKitchenOrderItem);
                        }
                    }
                }
            }
            else
            {
                kitchenQueueState.RemoveItem(kitchenOrderItem.KitchenOrderId, kitchenOrderItem.Id);
            }

            return wasRemoved;
        }

        /// <summary>
        /// Returns false only for an item that is bumped and neither editing nor recalled. For
        /// example, an item that is bumped and recalled gives true.
        /// </summary>
        private bool KitchenOrderItemCanBeRemoved(IKitchenOrderItem kitchenOrderItem)
        {
            // the item cannot be removed if it is bumped and it is not editing and it is not recalled
            if (kitchenOrderItem.IsBumped && !kitchenOrderItem.IsEditing && !kitchenOrderItem.IsRecalled)
                return false;

            return true;
        }

        /// <summary>
        /// Keeps only the first kitchen order id for each queue. Later ids for the same queue are
        /// ignored rather than making Add throw on a duplicate key.
        /// </summary>
        private void TryAddStateAndKitchenOrderPair(int kitchenQueueStateId, int kitchenOrderId, ref Dictionary<int, int> kitchenOrdersByQueueId)
        {
            if (!kitchenOrdersByQueueId.ContainsKey(kitchenQueueStateId))
            {
                kitchenOrdersByQueueId.Add(kitchenQueueStateId, kitchenOrderId);
            }
        }
    }
}
