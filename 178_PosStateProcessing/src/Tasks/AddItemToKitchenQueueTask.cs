/*
 * Routes an order item, or a batch of item data, into kitchen queues by building kitchen orders
 * and kitchen order items inside each queue's state. The single-item Execute goes through Process,
 * which skips training orders and held, cleared, deleted or refunded items, then resolves and
 * filters the target queues. The batch Process then walks each queue: it finds or creates the
 * kitchen order, sets its send time, send number and rushed flag, and adds every item. Modifier
 * routing can recurse, because separately routed modifiers re-enter the single-item Process and
 * parents with non-default routing are sent again to the modifier queues. A per-instance
 * modifier-to-queue map is shared across that recursion so that a modifier is not placed in the
 * same queue twice, and almost every step is gated on the state version.
 */
namespace Pos.State.Processing.Tasks
{
    using Syrator.Collections.Generic;
    using Events;
    using Exceptions;
    using Helpers;
    using Interfaces;
    using Kitchen;
    using Ordering;
    using Pos;
    using Pos.Settings;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Utility;
    using KitchenOrder = Kitchen.KitchenOrder;
    using OrderItem = Ordering.OrderItem;
    using Item = Pos.Item;
    using ModifierRoutingOptions = Pos.ModifierRoutingOptions;
    using OrderSequencingTypes = Pos.OrderSequencingTypes;
    using PrioritizeSubsequentItems = Pos.PrioritizeSubsequentItems;

    /// <summary>
    /// One instance serves one order, send time and destination. The modifier-to-queue map is
    /// filled once per instance and never cleared, so each later Execute call on the same instance
    /// sees the modifiers that earlier calls routed.
    /// </summary>
    public class AddItemToKitchenQueueTask
    {
        /// <summary>
        /// Passed to every state routing lookup. It is also written to a kitchen order's
        /// DestinationId whenever a positive send number arrives.
        /// </summary>
        private readonly int _destinationId;
        private readonly Order _order;
        private readonly EventBase _originalEvent;
        /// <summary>
        /// Records the queue ids each modifier has already been placed in, whether inside its
        /// parent's modifier list or as an item of its own. OrderItemModifierRoutedToQueue reads it
        /// to skip duplicates.
        /// </summary>
        private readonly Dictionary<OrderItemModifier, HashSet<int>> _orderItemModifierRoutedQueueIds = new Dictionary<OrderItemModifier, HashSet<int>>();
        /// <summary>
        /// Default SentTime for new kitchen order items and kitchen orders. It is also passed on
        /// when subsequent kitchen orders are re-timed.
        /// </summary>
        private readonly DateTime _sendTime;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// Compared against decimal thresholds to pick behaviour. Because the comparisons are
        /// decimal, thresholds such as 39.006 and 39.06 are distinct, and a version like 39.003 can
        /// fall between two ranges and take neither.
        /// </summary>
        private readonly decimal _stateVersion;

        /// <summary>
        /// Only stores the arguments and does no checking. State and settings are first used when
        /// an Execute call runs.
        /// </summary>
        public AddItemToKitchenQueueTask(EventBase originalEvent, Order order, DateTime sendTime, int destinationId, IState state, decimal stateVersion, ILocationSettings settings)
        {
            _originalEvent = originalEvent;
            _order = order;
            _sendTime = sendTime;
            _destinationId = destinationId;
            _settings = settings;
            _state = state;
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// Builds the kitchen order item first, then works out modifier routing, which may already
        /// route separately routed modifiers into other queues before this item is added. The out
        /// values let the caller send the parent on to the modifier queues when its routing is not
        /// FollowParentItem.
        /// </summary>
        private void AddKitchenOrderItemToKitchenOrder(bool? matchingShowUnsentOrderValue, IKitchenQueueState queueState, HashSet<int> kitchenQueueIds, bool processModifiers, int kitchenQueueId, IKitchenOrder kitchenOrder, OrderItemData data, OrderItemBase orderItemBase, out HashSet<int> modifierQueueIds, out ModifierRoutingOptions parentRouting, bool isUpdating = false)
        {
            // Building the item also builds its modifier list and records those modifiers in the
            // routed-queue map. This must happen before modifier routing runs, so that modifiers
            // already shown under the parent in this queue are skipped later.
            var kitchenOrderItem = CreateKitchenOrderItem(kitchenQueueId, kitchenOrder, data, orderItemBase);
            modifierQueueIds = new HashSet<int>();

            // modifierQueueIds is filled here as a side effect and handed back to the caller
            // through the out parameter.
            parentRouting = GetModifierParentRouting(matchingShowUnsentOrderValue, kitchenQueueIds, processModifiers, kitchenQueueId, orderItemBase, modifierQueueIds);

            // Properties are copied from a deleted item for every call in 38.103 up to but
            // excluding 39.0. From 39.006 on, they are copied only when updating. For example,
            // version 39.01 with isUpdating false copies nothing.
            if ((_stateVersion >= (decimal)38.103 && _stateVersion < (decimal)39.0) ||
                (_stateVersion >= (decimal)39.006 && isUpdating))
            {
                CopyPropertiesFromRemovedKitchenOrderItem(queueState, kitchenOrderItem, orderItemBase.Id);
            }

            // Throws InvalidKitchenQueueException when the queue id is missing from the settings.
            var showUnsentOrdersForQueue = GetShowUnsentOrdersForKitchenQueue(kitchenQueueId);

            //Add the Kitchen Order Item to the Kitchen Order unless the parent is routed only to the modifier queues,
            //the Kitchen Order already contains the item, or the item is unsent and the queue does not show unsent orders
            if ((parentRouting != ModifierRoutingOptions.ParentItemOnlyFollowsModifier) &&
                !kitchenOrder.Items.Any(x => x.Id == orderItemBase.Id) &&
                (kitchenOrderItem.IsSent || showUnsentOrdersForQueue))
            {
                // The Id check makes a repeat pass over the same item into the same kitchen order
                // add nothing. Modifier routing has already run even when the item itself is not
                // added.
                kitchenOrder.AddItem(kitchenOrderItem);
            }
        }

        /// <summary>
        /// Because the queue ids live in a HashSet, recording the same modifier and queue twice
        /// leaves one entry.
        /// </summary>
        private void AddOrderItemModifierQueueId(OrderItemModifier orderItemModifier, int queueId)
        {
            _orderItemModifierRoutedQueueIds.GetOrCreateValue(orderItemModifier).Add(queueId);
        }

        // We need to copy some properties from new items to the delete kitchen order items to preserve the order
        // for the KVS - CDSPROD-18189
        private void CopyPropertiesFromRemovedKitchenOrderItem(IKitchenQueueState queueState, Interfaces.IKitchenOrderItem newOrderItem, int orderItemBaseId)
        {
            // If item is recalled and killed and recalled , copy the properties
            var originalKitchenOrderItem = queueState.DeletedKitchenOrderItems.GetById(orderItemBaseId);
            // Values are copied only when both items exist and a deleted item with the same Id is
            // still present in the queue state's deleted list.
            if (originalKitchenOrderItem != null && newOrderItem != null && queueState.DeletedKitchenOrderItems.Any(x => x.Id == originalKitchenOrderItem.Id))
            {
                // Copy bump time
                if (originalKitchenOrderItem.IsBumped)
                {
                    newOrderItem.BumpTime = originalKitchenOrderItem.BumpTime;
                }

                // The copied fields grow with the version. From 39.08 the recalled flag is copied,
                // and from 39.083 the bump queue id is copied too. At 39.081, for example, the
                // bump time and recalled flag are copied but the bump queue id is not.
                if (_stateVersion >= (decimal)39.08)
                {
                    newOrderItem.IsRecalled = originalKitchenOrderItem.IsRecalled;
                }

                if (_stateVersion >= (decimal)39.083)
                {
                    newOrderItem.BumpQueueId = originalKitchenOrderItem.BumpQueueId;
                }

                // Remove the item from deleted items, to avoid copying for future occurences
                var correspondingDeletedKitchenOrderItem = queueState.DeletedKitchenOrderItems.Find(x => x.Id == originalKitchenOrderItem.Id);
                // Removing the entry means the next time an item with this id is added, it starts
                // without the earlier bump or recall values.
                if(correspondingDeletedKitchenOrderItem != null)
                {
                    queueState.DeletedKitchenOrderItems.Remove(correspondingDeletedKitchenOrderItem);
                }
            }
        }

        /// <summary>
        /// Every kitchen order item starts with Quantity 1, an unset BumpTime and SentTime equal to
        /// this task's send time. Item-type entries then take their display fields from themselves,
        /// and modifier-type entries may take them from their parent order item, depending on the
        /// version.
        /// </summary>
        private KitchenOrderItem CreateKitchenOrderItem(int kitchenQueueId, IKitchenOrder kitchenOrder, OrderItemData data, OrderItemBase orderItemBase)
        {
            var kitchenOrderItem = new KitchenOrderItem
            {
                BumpTime = DateTime.MinValue,
                Description = orderItemBase.Description,
                ItemId = orderItemBase.ItemId,
                KitchenOrderId = kitchenOrder.Id,
                Id = orderItemBase.Id,
                OriginalParentId = data.OriginalParentId,
                Quantity = 1,
                SentTime = _sendTime,
                SortPriority = (int)orderItemBase.SortPriority,
            };

            // The cast relies on an Item type meaning the object is an OrderItem. Any other object
            // here would throw InvalidCastException.
            if (orderItemBase.Type == Ordering.OrderEntryType.Item)
            {
                var orderItem = (OrderItem)orderItemBase;
                kitchenOrderItem.AutoNumber = orderItem.AutoNumber;
                kitchenOrderItem.AutoNumberPrefix = orderItem.AutoNumberPrefix;
                kitchenOrderItem.CompositeOrderItemId = orderItem.CompositeOrderItemId;
                kitchenOrderItem.Note = orderItem.Note;
                kitchenOrderItem.OrderTime = orderItem.OrderTime;
                kitchenOrderItem.Person = orderItem.Person;
                kitchenOrderItem.Voided = orderItem.Voided;
                // This replaces the task's send time assigned in the initializer with the order
                // item's own sent time.
                kitchenOrderItem.SentTime = orderItem.SentTime;

                // Edit flags are copied in 38.101 up to but excluding 39.0, or from 39.001 on.
                if ((_stateVersion >= (decimal)38.101 && _stateVersion < (decimal)39.0) ||
                    (_stateVersion >= (decimal)39.001))
                {
                    kitchenOrderItem.WasEdited = orderItem.IsEdited;
                    // IsEditing is forced false when the triggering event voids, holds or begins a
                    // refund, even if the order item is still marked as editing.
                    kitchenOrderItem.IsEditing = orderItem.IsEditing && _originalEvent.Type != Event.ItemsVoided && _originalEvent.Type != Event.BegunRefund && _originalEvent.Type != Event.ItemsHeld;
                }

                if ((_stateVersion >= (decimal)38.101 && _stateVersion < (decimal)39.0) ||
                    (_stateVersion >= (decimal)39.007))
                {
                    // Narrower than the edit-flag range. Versions 39.001 through 39.006, for
                    // example, get the edit flags but not IsReleased.
                    kitchenOrderItem.IsReleased = orderItem.Released;
                }
            }

            // This range includes 39.0 itself. Modifier items here take all display fields from
            // their parent. Every other version uses the else branch, which copies at most the
            // edit flag and sent time.
            if ((_stateVersion >= (decimal)38.114 && _stateVersion <= (decimal)39.0) ||
                (_stateVersion >= (decimal)39.06))
            {
                if (orderItemBase.Type == Ordering.OrderEntryType.ModifierItem)
                {
                    var orderItemModifier = (OrderItemModifier)orderItemBase;

                    OrderItem parentOrderItem = null;

                    // From 41.007 the last argument passed to GetOrderItem changes from true to
                    // false. Either way the result is null-checked below.
                    if (_stateVersion >= (decimal)41.007)
                    {
                        parentOrderItem = _state.GetOrderItem(orderItemBase.OrderId, orderItemModifier.ParentEntryId, true, false);
                    }
                    else
                    {
                        parentOrderItem = _state.GetOrderItem(orderItemBase.OrderId, orderItemModifier.ParentEntryId, true, true);
                    }

                    // When the parent is not found, the modifier keeps the defaults set in the
                    // initializer, including this task's send time.
                    if (parentOrderItem != null)
                    {
                        kitchenOrderItem.AutoNumber = parentOrderItem.AutoNumber;
                        kitchenOrderItem.AutoNumberPrefix = parentOrderItem.AutoNumberPrefix;
                        kitchenOrderItem.CompositeOrderItemId = parentOrderItem.CompositeOrderItemId;
                        kitchenOrderItem.Note = parentOrderItem.Note;
                        kitchenOrderItem.OrderTime = parentOrderItem.OrderTime;
                        kitchenOrderItem.Person = parentOrderItem.Person;
                        kitchenOrderItem.Voided = parentOrderItem.Voided;
                        kitchenOrderItem.SentTime = parentOrderItem.SentTime;

                        kitchenOrderItem.WasEdited = parentOrderItem.IsEdited;
                        kitchenOrderItem.IsEditing = parentOrderItem.IsEditing && _originalEvent.Type != Event.ItemsVoided && _originalEvent.Type != Event.BegunRefund && _originalEvent.Type != Event.ItemsHeld;
                        kitchenOrderItem.IsReleased = parentOrderItem.Released;
                    }
                }
            }
            else
            {
                // Versions 38.102 through 38.107, or 39.03 up to but excluding 39.051, copy only
                // the parent's edit flag. For example, 38.105 takes this block, while 38.110 takes
                // the next one.
                if ((_stateVersion >= (decimal)38.102 && _stateVersion < (decimal)38.108) ||
                    (_stateVersion >= (decimal)39.03 && _stateVersion < (decimal)39.051))
                {
                    // OrderItemModifiers need the IsEdited flag from their parents
                    if (orderItemBase.Type == Ordering.OrderEntryType.ModifierItem)
                    {
                        var orderItemModifier = (OrderItemModifier)orderItemBase;
                        kitchenOrderItem.WasEdited = _state.GetOrderItem(orderItemBase.OrderId, orderItemModifier.ParentEntryId, false, true).IsEdited;
                    }
                }
                // From 38.108 (below 39.0) or 39.051 the parent's edit flag is copied. The
                // parent's SentTime is copied only from 38.112 or 39.058.
                if ((_stateVersion >= (decimal)38.108 && _stateVersion < (decimal)39.0) ||
                    (_stateVersion >= (decimal)39.051))
                {
                    // OrderItemModifiers need the IsEdited flag from their parents
                    // and the SentTime as well...
                    if (orderItemBase.Type == Ordering.OrderEntryType.ModifierItem)
                    {
                        var orderItemModifier = (OrderItemModifier)orderItemBase;

                        OrderItem parentOrderItem = null;
                        if (_stateVersion >= (decimal)41.007)
                        {
                            parentOrderItem = _state.GetOrderItem(orderItemBase.OrderId, orderItemModifier.ParentEntryId, true, false);
                        }
                        else
                        {
                            parentOrderItem = _state.GetOrderItem(orderItemBase.OrderId, orderItemModifier.ParentEntryId, true, true);
                        }

                        if (parentOrderItem != null)
                        {
                            kitchenOrderItem.WasEdited = parentOrderItem.IsEdited;
                            if ((_stateVersion >= (decimal)38.112 && _stateVersion < (decimal)39.0) ||
                                (_stateVersion >= (decimal)39.058))
                            {
                                kitchenOrderItem.SentTime = parentOrderItem.SentTime;
                            }
                        }
                    }
                }
            }

            // Builds the nested modifier list for this queue. As a side effect it records every
            // included modifier in the routed-queue map.
            kitchenOrderItem.Modifiers = GetKitchenOrderItemModifiers(kitchenOrder.Id, orderItemBase, kitchenQueueId);

            return kitchenOrderItem;
        }

        /// <summary>
        /// Entry point for one order item. It starts with originalParentId 0 and no ignored queues,
        /// and it can reuse kitchen order ids per queue when a map is supplied.
        /// </summary>
        public void Execute(OrderItem orderItem, bool? matchingShowUnsentOrderValue, bool isUpdating, Dictionary<int, int> kitchenOrderIdByQueueId = null)
        {
            Process(orderItem, matchingShowUnsentOrderValue, 0, null, isUpdating, kitchenOrderIdByQueueId);
        }

        /// <summary>
        /// Batch entry point. It skips the training, held and queue-resolution checks and sends the
        /// data straight to the given queues with no show-unsent filter and with modifier
        /// processing on.
        /// </summary>
        public void Execute(OrderItemData[] orderItemData, short sendNumber, bool isSent, IdList kitchenQueueIds)
        {
            Process(null, orderItemData, sendNumber, isSent, Enumerable.ToHashSet(kitchenQueueIds), true);
        }

        /// <summary>
        /// Keeps the queues that are not ignored and whose ShowUnsentOrders matches the requested
        /// value. A null value means no ShowUnsentOrders filtering, and true keeps only queues that
        /// show unsent orders. From 49.0001, inactive queues are dropped as well.
        /// </summary>
        private HashSet<int> GetFilteredKitchenQueueIds(List<int> kitchenQueueIds, HashSet<int> kitchenQueueIdsToIgnore, bool? matchingShowUnsentOrderValue)
        {
            var filteredKitchenQueueIds = new HashSet<int>();
            if (_stateVersion < (decimal)49.0001)
            {
                foreach (var kitchenQueueId in kitchenQueueIds)
                {
                    if (kitchenQueueIdsToIgnore == null || !kitchenQueueIdsToIgnore.Contains(kitchenQueueId))
                    {
                        // A queue whose ShowUnsentOrders differs from a non-null requested value
                        // is skipped. For example, a request for true drops a queue set to false.
                        if (matchingShowUnsentOrderValue != null && _settings.KitchenQueues.GetById(kitchenQueueId).ShowUnsentOrders != matchingShowUnsentOrderValue)
                        {
                            continue;
                        }
                        filteredKitchenQueueIds.Add(kitchenQueueId);
                    }
                }
            }
            else if (_stateVersion >= (decimal)49.0001)
            {
                // The active queue ids are worked out from the state and settings on every call.
                var activeQueueIds = ActiveKitchenFilter.GetActiveKitchenQueueIds(_state, _settings);

                if (kitchenQueueIdsToIgnore != null && kitchenQueueIdsToIgnore.Any())
                {
                    // This changes the list passed in. Process passes a copy made with ToList, so
                    // the source collection is left as it was.
                    kitchenQueueIds.RemoveAll(x => kitchenQueueIdsToIgnore.Contains(x));
                }
                //  1. Remove the kitchen queue if it is inactive
                //  2. If the order is not routed to a screen which shows unsent orders, do not add
                kitchenQueueIds.RemoveAll(kq => !activeQueueIds.Contains(kq));

                foreach (var kitchenQueueId in kitchenQueueIds)
                {
                    if (matchingShowUnsentOrderValue != null && _settings.KitchenQueues.GetById(kitchenQueueId).ShowUnsentOrders != matchingShowUnsentOrderValue)
                    {
                        continue;
                    }
                    filteredKitchenQueueIds.Add(kitchenQueueId);
                }
            }

            return filteredKitchenQueueIds;
        }

        /// <summary>
        /// Finds or creates this order's kitchen order in the queue state. The version picks which
        /// sequencing flag is passed, whether an editing flag is passed, and whether a known
        /// kitchen order id is reused. In the older branches the id is always 0 and editing is
        /// always false.
        /// </summary>
        private IKitchenOrder GetKitchenOrder(IEnumerable<OrderItemData> orderItemData, Pos.KitchenQueue queue, IKitchenQueueState queueState, int kitchenViewId, int kitchenOrderId = 0)
        {
            IKitchenOrder kitchenOrder = null;

            // OCS-EDIT BACKPORT PATCH
            if ((_stateVersion >= (decimal)38.101 && _stateVersion < (decimal)39.0) ||
                (_stateVersion >= (decimal)39.001))
            {
                var isEditing = false;
                // Stops at the first item marked as editing. In the newer range, it also stops
                // when an item belongs to this order and the order itself is editing.
                foreach (var item in orderItemData)
                {
                    var orderItem = item.OrderItemBase as OrderItem;
                    if (orderItem != null && orderItem.IsEditing)
                    {
                        isEditing = true;
                        break;
                    }

                    if ((_stateVersion >= (decimal)38.114 && _stateVersion <= (decimal)39.0) ||
                        (_stateVersion >= (decimal)39.06))
                    {
                        if (item.OrderItemBase.OrderId == _order.Id && _order.IsEditing)
                        {
                            isEditing = true;
                            break;
                        }
                    }
                }

                // In 44.02 up to but excluding 45.0, or from 45.003, the expediter priority comes
                // from the OrderSequencing setting. Other versions use the older
                // PrioritizeExpediterOnlyOrders option.
                if (_stateVersion >= (decimal)45.003 || (_stateVersion >= (decimal)44.02 && _stateVersion < (decimal)45.0))
                {
                    kitchenOrder = queueState.GetOrAddKitchenOrder(_order, kitchenViewId, queue.PrioritizeSubsequentItems, _settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems, queue.IsExpediter
                                                               , kitchenOrderId, isEditing);
                }
                else
                {
                    kitchenOrder = queueState.GetOrAddKitchenOrder(_order, kitchenViewId, queue.PrioritizeSubsequentItems, _settings.Options.Kitchen.PrioritizeExpediterOnlyOrders, queue.IsExpediter
                                                                , kitchenOrderId, isEditing);
                }
            }
            else if ((_state.CurrentStateVersion >= (decimal)36.019 && _state.CurrentStateVersion < (decimal)37.0) ||
                     (_state.CurrentStateVersion >= (decimal)37.001))
            {
                // This branch tests the state's CurrentStateVersion rather than the _stateVersion
                // field. It passes kitchen order id 0 and editing false.
                if (_stateVersion >= (decimal)45.003 || (_stateVersion >= (decimal)44.02 && _stateVersion < (decimal)45.0))
                {
                    kitchenOrder = queueState.GetOrAddKitchenOrder(_order, kitchenViewId, queue.PrioritizeSubsequentItems, _settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems, queue.IsExpediter, 0, false);
                }
                else
                {
                    // If prioritize expediter orders is turned on, expediter items should be sorted by their sentTime.
                    kitchenOrder = queueState.GetOrAddKitchenOrder(_order, kitchenViewId, queue.PrioritizeSubsequentItems, _settings.Options.Kitchen.PrioritizeExpediterOnlyOrders, queue.IsExpediter, 0, false);
                }
            }
            else
            {
                // The oldest behaviour puts orders at the end of the queue and gives them no
                // expediter priority.
                kitchenOrder = queueState.GetOrAddKitchenOrder(_order, kitchenViewId, PrioritizeSubsequentItems.EndOfQueue, false, false, 0, false);
            }

            return kitchenOrder;
        }

        /// <summary>
        /// A modifier is shown under its parent in this queue when its settings item is missing,
        /// when it follows the parent, or, from 7.0, when its own routing includes this queue.
        /// Nested modifiers are visited only under an included modifier, and each included one is
        /// recorded in the routed-queue map.
        /// </summary>
        private KitchenOrderItemModifiers GetKitchenOrderItemModifiers(int kitchenOrderId, OrderItemBase orderItemBase, int kitchenQueueId)
        {
            var kitchenOrderItemModifiers = new KitchenOrderItemModifiers();
            foreach (var modifier in orderItemBase.Modifiers)
            {
                var itemModifier = _settings.Items.GetById(modifier.ItemId);
                if (itemModifier == null ||
                    itemModifier.ModifierRouting == ModifierRoutingOptions.FollowParentItem ||
                    (_stateVersion >= (decimal)7.0 &&
                    ItemRoutesToQueue(itemModifier, kitchenQueueId)))
                {
                    var kitchenOrderItemModifier = new KitchenOrderItemModifier
                    {
                        Description = modifier.Description,
                        Id = modifier.Id,
                        ItemId = modifier.ItemId,
                        KitchenOrderId = kitchenOrderId,
                        Level = (int)modifier.Level,
                        ModifierCodeId = modifier.ModifierCodeId,
                        SortPriority = (int)modifier.SortPriority
                    };
                    // Recurses with the same queue, so the whole modifier tree is filtered against
                    // this one queue.
                    kitchenOrderItemModifier.Modifiers = GetKitchenOrderItemModifiers(kitchenOrderId, modifier, kitchenQueueId);
                    kitchenOrderItemModifiers.Add(kitchenOrderItemModifier.Id, kitchenOrderItemModifier);
                    AddOrderItemModifierQueueId(modifier, kitchenQueueId);
                }
            }
            return kitchenOrderItemModifiers;
        }

        /// <summary>
        /// Throws InvalidItemException when the item is not in the settings. Otherwise it picks the
        /// routing lookup by version and by whether a map from queue id to kitchen order id was
        /// supplied.
        /// </summary>
        private IEnumerable<int> GetKitchenQueueIds(ref Dictionary<int, int> kitchenOrderIdByQueueId, OrderItemBase orderItemBase)
        {
            var item = _settings.Items.GetById(orderItemBase.ItemId);
            if (item == null)
            {
                throw new InvalidItemException();
            }
            IEnumerable<int> kitchenQueueIds;
            if ((_stateVersion >= (decimal)38.131 && _stateVersion < (decimal)39.0) ||
                (_stateVersion >= (decimal)39.077))
            {
                // Newest behaviour. A null or empty map uses full routing, including reroutes. A
                // non-empty map limits the result to its own queue ids.
                if (kitchenOrderIdByQueueId == null || kitchenOrderIdByQueueId.Count == 0)
                {
                    kitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(_order, item, _destinationId);
                }
                else
                {
                    // Remove the destroyed queues that contains the item. 
                    // This will be used when the history log contains different queues as new queues.
                    var queuesContainingItem = _state.GetKitchenQueueStates()?.Where(x => x.Value.DeletedKitchenOrderItems.Any(ko => ko.Id == orderItemBase.Id)
                    )
                    .ToDictionary(x => x.Key, x => x.Key);
                    // Collects the map's queue ids whose state does not hold this item among its
                    // deleted kitchen order items, passes them to the map's Remove extension, and
                    // then reads the keys that remain. For example, with map {3:10, 5:11} and the
                    // item deleted only in queue 3, queue 5 is collected.
                    var removeQueues = kitchenOrderIdByQueueId.Where(x => !queuesContainingItem.ContainsKey(x.Key)).Select(x => x.Key).ToList();
                    kitchenOrderIdByQueueId.Remove(removeQueues);
                    kitchenQueueIds = new HashSet<int>(kitchenOrderIdByQueueId.Keys.ToList());
                }
            }
            else if ((_stateVersion >= (decimal)38.128 && _stateVersion < (decimal)39.0) ||
                     (_stateVersion >= (decimal)39.073))
            {
                if (kitchenOrderIdByQueueId == null || kitchenOrderIdByQueueId.Count == 0)
                {
                    kitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(_order, item, _destinationId);
                }
                else
                {
                    kitchenQueueIds = new HashSet<int>(kitchenOrderIdByQueueId.Keys.ToList());
                }
            }
            else if ((_stateVersion >= (decimal)38.127 && _stateVersion < (decimal)39.0) ||
                     (_stateVersion >= (decimal)39.07))
            {
                // In this range only a null map uses full routing. An empty map falls to the other
                // lookup, unlike the newer ranges, which treat empty as null.
                if (kitchenOrderIdByQueueId == null)
                {
                    kitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(_order, item, _destinationId);
                }
                else
                {
                    kitchenQueueIds = _state.GetItemKitchenQueueIds(_order, item, _destinationId, true, true);
                }
            }
            else if (_stateVersion >= (decimal)38.125 && _stateVersion < (decimal)38.127)
                {
                    // For an order that has never been sent (SendCount 0), routing includes
                    // reroutes. Otherwise the other lookup is used.
                    kitchenQueueIds = _order.SendCount == 0 ? _state.GetItemKitchenQueueIdsIncludingReroute(_order, item, _destinationId) : _state.GetItemKitchenQueueIds(_order, item, _destinationId, true, true);
                }
                else
                {
                    if ((_stateVersion >= (decimal)38.12 && _stateVersion < (decimal)39.0) ||
                        (_stateVersion >= (decimal)39.066))
                    {
                        // From 38.12 (below 39.0) or 39.066, the lookup without the reroute method
                        // is used. Older versions include reroutes.
                        kitchenQueueIds = _state.GetItemKitchenQueueIds(_order, item, _destinationId, true, true);
                    }
                    else
                    {
                        kitchenQueueIds = _state.GetItemKitchenQueueIdsIncludingReroute(_order, item, _destinationId);
                    }
                }

            return kitchenQueueIds;
        }

        /// <summary>
        /// Returns the view id passed in, which the caller sets to 0, unless the queue
        /// load-balances incoming orders. The version picks the balancing strategy.
        /// </summary>
        private int GetKitchenViewId(Pos.KitchenQueue queue, IKitchenQueueState queueState, int kitchenViewId)
        {
            if ((_stateVersion >= (decimal)38.101 && _stateVersion < (decimal)39.0) ||
                (_stateVersion >= (decimal)39.004 && _stateVersion < (decimal)49.0001))
            {
                // In 38.101 up to but excluding 39.0, or 39.004 up to but excluding 49.0001, all
                // kitchen views are balanced over. A version such as 39.002 falls outside this
                // range and uses the state terminal lookup below.
                if (queue.LoadBalanceIncomingOrders)
                {
                    var kitchenOrders = queueState.KitchenOrders.Values.ToList();
                    var loadBalanceOrderTask = new LoadBalanceOrderTask(_state.KitchenViews, _stateVersion);
                    loadBalanceOrderTask.Execute(kitchenOrders, queue, _order);
                    kitchenViewId = loadBalanceOrderTask.LoadBalanceKitchenViewId;
                }
            }
            else if (_stateVersion >= (decimal)49.0001)
            {
                if (queue.LoadBalanceIncomingOrders)
                {
                    var kitchenOrders = queueState.KitchenOrders.Values.ToList();
                    // From 49.0001, only active kitchen views are candidates for balancing.
                    var loadBalanceOrderTask = new LoadBalanceOrderTask(ActiveKitchenFilter.GetActiveKitchenViews(_state, _settings), _stateVersion);
                    loadBalanceOrderTask.Execute(kitchenOrders, queue, _order);
                    kitchenViewId = loadBalanceOrderTask.LoadBalanceKitchenViewId;
                }
            }
            else if (_stateVersion >= (decimal)36.013)
            {
                if (queue.LoadBalanceIncomingOrders)
                {
                    // Older load balancing asks the state for the terminal directly. Below 36.013,
                    // no balancing happens and the view id stays as passed.
                    kitchenViewId = _state.GetKitchenTerminalIdToAddOrder(queue, _order);
                }
            }
            return kitchenViewId;
        }

        /// <summary>
        /// Starts from FollowParentItem and, when processModifiers is set, inspects the modifiers.
        /// ParentItemOnlyFollowsModifier always wins over ParentItemAlsoFollowsModifier, whatever
        /// order the modifiers come in. Separately routed modifiers are then processed as items of
        /// their own before the parent is added.
        /// </summary>
        private ModifierRoutingOptions GetModifierParentRouting(bool? matchingShowUnsentOrderValue, HashSet<int> kitchenQueueIds, bool processModifiers, int kitchenQueueId, OrderItemBase orderItemBase, HashSet<int> modifierQueueIds)
        {
            ModifierRoutingOptions parentRouting = ModifierRoutingOptions.FollowParentItem;

            var modifiersToRoute = new List<OrderItemModifier>();

            if (processModifiers)
            {
                // Newer versions delegate to ProcessModifiers, which walks nested modifiers. The
                // older loop below looks only at direct modifiers.
                if ((_stateVersion >= (decimal)37.033 && _stateVersion < (decimal)38.0) ||
                    (_stateVersion >= (decimal)38.033 && _stateVersion < (decimal)38.1) ||
                    (_stateVersion >= (decimal)38.101 && _stateVersion < (decimal)39.0) ||
                    (_stateVersion >= (decimal)39.002))
                {
                    // The above condition was added in CDSPROD-18266 due to backporting CDSPROD-17168
                    ProcessModifiers(orderItemBase, kitchenQueueId, ref parentRouting, modifiersToRoute, modifierQueueIds);
                }
                else
                {
                    foreach (var modifier in orderItemBase.Modifiers)
                    {
                        var itemModifier = _settings.Items.GetById(modifier.ItemId);

                        if (itemModifier.ModifierRouting != ModifierRoutingOptions.FollowParentItem)
                        {
                            // Between 7.0 and 32.17, a modifier whose own routing already includes
                            // this queue is skipped here. It was shown under the parent by
                            // GetKitchenOrderItemModifiers instead. For example, version 20.0 with
                            // the queue in the modifier's routing skips it.
                            if (_stateVersion < (decimal)7.0 || _stateVersion >= (decimal)32.17 || !ItemRoutesToQueue(itemModifier, kitchenQueueId))
                            {
                                if (itemModifier.ModifierRouting == ModifierRoutingOptions.RouteSeparately)
                                {
                                    modifiersToRoute.Add(modifier);
                                }
                                else
                                {
                                    // Queues collected for modifiers that are not routed
                                    // separately become the targets for re-sending the parent.
                                    modifierQueueIds.AddRange(_state.GetItemKitchenQueueIdsWithoutReroute(_order, itemModifier, _destinationId));
                                }

                                // if the order item had any modifier set with RouteParentOnly, route the entire order item this way.
                                if (itemModifier.ModifierRouting == ModifierRoutingOptions.ParentItemOnlyFollowsModifier)
                                {
                                    parentRouting = ModifierRoutingOptions.ParentItemOnlyFollowsModifier;
                                }
                                else if (itemModifier.ModifierRouting == ModifierRoutingOptions.ParentItemAlsoFollowsModifier && parentRouting != ModifierRoutingOptions.ParentItemOnlyFollowsModifier)
                                {
                                    /*If the Modifier has MoveToParent, then parentRouting with routeparentonly will be ignored the routing options sum.
                                      It will only add kitchen queues that has no moveToParent items on kitchen queues. */

                                    parentRouting = ModifierRoutingOptions.ParentItemAlsoFollowsModifier;
                                }
                            }
                        }
                    }
                }

                //passing the collection here will prevent infinite recursion if a kitchen queue is routed more than once due to reroutes
                foreach (var modifierToRoute in modifiersToRoute)
                {
                    // From 32.14 (or 31.9923 up to but excluding 32.0), the modifier skips queues
                    // already collected for modifiers. From 32.17 it also skips the parent's own
                    // queues. Below these versions the set stays null and nothing is ignored.
                    HashSet<int> kitchenQueueIdsToIgnore = null;
                    if (_stateVersion >= (decimal)32.14 || ((_stateVersion >= (decimal)31.9923) && (_stateVersion < (decimal)32.0)))
                    {
                        kitchenQueueIdsToIgnore = new HashSet<int>(modifierQueueIds);
                    }
                    if ((_stateVersion >= (decimal)32.17) || ((_stateVersion >= (decimal)31.9923) && (_stateVersion < (decimal)32.0)))
                    {
                        kitchenQueueIdsToIgnore.AddRange(kitchenQueueIds);
                    }
                    // Each separately routed modifier goes through the single-item Process with
                    // the parent's id as its original parent. It has no kitchen order id map and
                    // is not treated as updating.
                    Process(modifierToRoute, matchingShowUnsentOrderValue, orderItemBase.Id, kitchenQueueIdsToIgnore);
                }
            }

            return parentRouting;
        }

        /// <summary>
        /// Throws InvalidKitchenQueueException with the queue id when the queue is missing from the
        /// settings.
        /// </summary>
        private bool GetShowUnsentOrdersForKitchenQueue(int kitchenQueueId)
        {
            var kitchenQueue = _settings.KitchenQueues.GetById(kitchenQueueId) ?? throw new InvalidKitchenQueueException(kitchenQueueId);
            return kitchenQueue.ShowUnsentOrders;
        }

        /// <summary>
        /// Checks routing without reroutes, so a queue reached only through a reroute does not
        /// count.
        /// </summary>
        private bool ItemRoutesToQueue(Item item, int kitchenQueueId)
        {
            return _state.GetItemKitchenQueueIdsWithoutReroute(_order, item, _destinationId).Contains(kitchenQueueId);
        }

        private bool OrderItemModifierRoutedToQueue(OrderItemModifier orderItemModifier, int queueId)
        {
            // Before 12.0 this always answers false, so modifiers are never skipped as already
            // routed.
            if (_stateVersion < (decimal)12.0)
                return false;

            HashSet<int> queueIds;
            return _orderItemModifierRoutedQueueIds.TryGetValue(orderItemModifier, out queueIds) && queueIds.Contains(queueId);
        }

        /// <summary>
        /// Single-item path. It returns without effect for training orders and for order items that
        /// are held, cleared, deleted or refunded. Modifier entries are not checked for those
        /// flags.
        /// </summary>
        private void Process(OrderItemBase orderItemBase, bool? matchingShowUnsentOrderValue, int originalParentId, HashSet<int> kitchenQueueIdsToIgnore = null, bool isUpdating = false, Dictionary<int, int> kitchenOrderIdByQueueId = null)
        {
            if (_order.Training)
            {
                return;
            }

            if (orderItemBase.Type == Ordering.OrderEntryType.Item)
            {
                var orderItem = (OrderItem)orderItemBase;
                if (orderItem.Held || orderItem.Cleared || orderItem.Deleted || orderItem.Refunded)
                {
                    return;
                }
            }

            // ToList gives a private copy that GetFilteredKitchenQueueIds may shrink.
            var kitchenQueueIds = GetKitchenQueueIds(ref kitchenOrderIdByQueueId, orderItemBase)?.ToList();
            if (kitchenQueueIds == null || !kitchenQueueIds.Any())
            {
                return;
            }

            var filteredKitchenQueueIds = GetFilteredKitchenQueueIds(kitchenQueueIds, kitchenQueueIdsToIgnore, matchingShowUnsentOrderValue);

            // When filtering leaves no queue, nothing is added. Otherwise the item is sent with
            // send number 0 and not marked as sent.
            if (filteredKitchenQueueIds.Count > 0)
            {
                var orderItemData = new OrderItemData[] { new OrderItemData(orderItemBase, originalParentId) };
                Process(matchingShowUnsentOrderValue, orderItemData, 0, false, filteredKitchenQueueIds, true, isUpdating, kitchenOrderIdByQueueId);
            }
        }

        /// <summary>
        /// The order's highest send number is read once before the loop, so every queue in this
        /// call computes the same next number. For example, a highest number of 2 gives 3 for each
        /// queue.
        /// </summary>
        private void Process(bool? matchingShowUnsentOrderValue, OrderItemData[] orderItemData, short sendNumber, bool isSent, HashSet<int> kitchenQueueIds,
                             bool processModifiers = true, bool isUpdating = false, Dictionary<int, int> kitchenOrderIdByQueueId = null)
        {
            // Get max send number for the order
            var maxSendNumber = _state.GetMaxKitchenOrderSendNumber(_order.Id);

            // The next send number for the order
            var newSendNumber = (short)(maxSendNumber + 1);

            // Loop through the kitchen queues.
            foreach (var kitchenQueueId in kitchenQueueIds)
            {
                // Get kitchen queue and queue state from the location state.
                var queue = _state.KitchenQueues.GetById(kitchenQueueId) ?? throw new InvalidKitchenQueueException();
                // Unlike the settings lookups, the queue here comes from the state, and a missing
                // queue throws InvalidKitchenQueueException without an id.
                var queueState = _state.GetKitchenQueueState(kitchenQueueId);

                //Find the KitchenView Id for the load balance. The updated order should use the same view id as original KDS.
                var kitchenViewId = 0;

                // A result of 0 means no load-balanced view was chosen.
                kitchenViewId = GetKitchenViewId(queue, queueState, kitchenViewId);

                // Find the Kitchen Order.
                int kitchenOrderId = 0;
                // A kitchen order id known for this queue is passed on so that the existing
                // kitchen order can be reused.
                if (kitchenOrderIdByQueueId != null && kitchenOrderIdByQueueId.ContainsKey(queue.Id))
                {
                    kitchenOrderId = kitchenOrderIdByQueueId[queue.Id];
                }
                var kitchenOrder = GetKitchenOrder(orderItemData, queue, queueState, kitchenViewId, kitchenOrderId);
                if (kitchenOrder == null)
                {
                    throw new InvalidKitchenOrderException();
                }

                // Update the kitchen order send time
                SetKitchenOrderSendTime(sendNumber, isSent, kitchenOrder);

                // From 38.132 (below 39.0) or 39.085, a positive incoming send number is merged
                // into a kitchen order that already has one. Otherwise the next number is set.
                // Because the send-time step fills SendNumber on a positive send, a batch with
                // send number 5 on a new kitchen order takes the merge path. The single-item path,
                // with send number 0, gets the next number.
                if ((_stateVersion >= (decimal)38.132 && _stateVersion < (decimal)39.0) ||
                    _stateVersion >= (decimal)39.085)
                {
                    // Since changifg the kitchen order to not resent if merging new items in, defeats the whole purpose of a resend order.
                    if (sendNumber != 0 && kitchenOrder.SendNumber != 0)
                    {
                        // Both the incoming send number and the kitchen order's own send number
                        // are non-zero here.
                        KitchenOrderHelper.MergeSendNumber(kitchenOrder, sendNumber);
                    }
                    else
                    {
                        // Either the incoming send number or the kitchen order's send number is 0,
                        // so the next send number computed before the loop is set.
                        KitchenOrderHelper.SetSendNumber(kitchenOrder, newSendNumber);
                    }
                }
                else if ((_stateVersion >= (decimal)38.122 && _stateVersion < (decimal)39.0) ||
                        (_stateVersion >= (decimal)39.067))
                {
                    // Get show unsent order routers
                    var showUnsentOrdersForQueue = GetShowUnsentOrdersForKitchenQueue(kitchenQueueId);

                    // Set the max kitchen order send number
                    KitchenOrderHelper.SetSendNumber(_state, showUnsentOrdersForQueue, _order.Id, kitchenOrder, maxSendNumber);
                }

                // Set the kitchen order rushed time
                SetKitchenOrderRushedTime(kitchenOrder);

                // If we are going to prioritize Subsequent items - set the sentTime of any subsequent KitchenOrder to the sentime
                // of the KitchenOrder being submitted. This will allow us to sort them appropriately and keep all items in the same
                // chit together
                KitchenOrderHelper.UpdateSentTimeAndSubsequentSendFlagOfSubsequentKitchenOrder(_stateVersion, queueState, kitchenOrder, queue.PrioritizeSubsequentItems, _sendTime, _order.FirstSendTime);

                // Each queue processes every item, but the per-modifier check below can skip a
                // modifier in one queue and keep it in another.
                foreach (var data in orderItemData)
                {
                    // Get the order item base from the data and add the item to the kitchen order
                    var orderItemBase = data.OrderItemBase;

                    HashSet<int> modifierQueueIds;

                    ModifierRoutingOptions parentRouting;

                    // ignore order item modifiers that have already been routed to the queue
                    if (orderItemBase.Type == Ordering.OrderEntryType.ModifierItem)
                    {
                        var absoluteOrderItemModifier = orderItemBase as OrderItemModifier;
                        // For example, a modifier already shown under its parent in this queue,
                        // and recorded by GetKitchenOrderItemModifiers, is skipped when it arrives
                        // here as a separately routed item.
                        if (OrderItemModifierRoutedToQueue(absoluteOrderItemModifier, kitchenQueueId))
                        {
                            continue;
                        }
                        // The modifier is recorded before it is added, so a recursive pass into
                        // this queue during the add sees it as routed.
                        AddOrderItemModifierQueueId(absoluteOrderItemModifier, kitchenQueueId);
                    }

                    AddKitchenOrderItemToKitchenOrder(matchingShowUnsentOrderValue, queueState, kitchenQueueIds, processModifiers, kitchenQueueId, kitchenOrder, data, orderItemBase, out modifierQueueIds, out parentRouting, isUpdating);

                    if (parentRouting != ModifierRoutingOptions.FollowParentItem)
                    {
                        // The same item is sent again to the collected modifier queues with
                        // modifier processing off, so its modifiers are not routed again and the
                        // recursion stops. With ParentItemOnlyFollowsModifier the item reaches
                        // only those queues, and an empty set adds nothing.
                        Process(matchingShowUnsentOrderValue, new OrderItemData[] { new OrderItemData(orderItemBase, data.OriginalParentId) }, sendNumber, isSent, modifierQueueIds, false);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the whole modifier tree depth first, adding separately routed modifiers and queue
        /// ids to the shared collections. Only direct modifiers change the caller's parentRouting,
        /// because nested calls receive a local copy.
        /// </summary>
        private void ProcessModifiers(OrderItemBase orderItemBase, int kitchenQueueId, ref ModifierRoutingOptions parentRouting, List<OrderItemModifier> modifiersToRoute, HashSet<int> modifierQueueIds)
        {
            foreach (var modifier in orderItemBase.Modifiers)
            {
                var itemModifier = _settings.Items.GetById(modifier.ItemId);

                if (itemModifier.ModifierRouting != ModifierRoutingOptions.FollowParentItem)
                {
                    if (_stateVersion < (decimal)7.0 || _stateVersion >= (decimal)32.17 || !ItemRoutesToQueue(itemModifier, kitchenQueueId))
                    {
                        if (itemModifier.ModifierRouting == ModifierRoutingOptions.RouteSeparately)
                        {
                            modifiersToRoute.Add(modifier);
                        }
                        else
                        {
                            // From 49.0001, queue ids are kept only when the queue is active.
                            if (_stateVersion < (decimal)49.0001)
                            {
                                modifierQueueIds.AddRange(_state.GetItemKitchenQueueIdsWithoutReroute(_order, itemModifier, _destinationId));
                            }
                            else
                            {
                                var modifierRoutedQueueIds = _state.GetItemKitchenQueueIdsWithoutReroute(_order, itemModifier, _destinationId);
                                var activeQueueIds = ActiveKitchenFilter.GetActiveKitchenQueueIds(_state, _settings);
                                foreach (var queueId in modifierRoutedQueueIds)
                                {
                                    if (activeQueueIds.Contains(queueId))
                                    {
                                        modifierQueueIds.Add(queueId);
                                    }
                                }
                            }
                        }

                        // if the order item had any modifier set with RouteParentOnly, route the entire order item this way
                        if (itemModifier.ModifierRouting == ModifierRoutingOptions.ParentItemOnlyFollowsModifier)
                        {
                            parentRouting = ModifierRoutingOptions.ParentItemOnlyFollowsModifier;
                        }
                        else if (itemModifier.ModifierRouting == ModifierRoutingOptions.ParentItemAlsoFollowsModifier && parentRouting != ModifierRoutingOptions.ParentItemOnlyFollowsModifier)
                        {
                            /*If the Modifier has MoveToParent, then parentRouting with routeparentonly will be ignored the routing options sum.
                                      It will only add kitchen queues that has no moveToParent items on kitchen queues. */

                            parentRouting = ModifierRoutingOptions.ParentItemAlsoFollowsModifier;
                        }
                    }
                }
                // A nested modifier's routing result goes into this local copy, so it cannot
                // override the parent decision made above.
                var routingOptions = itemModifier.ModifierRouting;
                ProcessModifiers(modifier, kitchenQueueId, ref routingOptions, modifiersToRoute, modifierQueueIds);
            }
        }

        /// <summary>
        /// Only in the CurrentStateVersion ranges tested here is a kitchen order marked as rushed.
        /// This happens only when the order is rushed, the kitchen order is already sent and is not
        /// yet marked, and the order's rushed time is copied across.
        /// </summary>
        private void SetKitchenOrderRushedTime(IKitchenOrder kitchenOrder)
        {
            // The following is needed to support order rushed for the 2.16 release.
            if ((_state.CurrentStateVersion >= (decimal)36.019 && _state.CurrentStateVersion < (decimal)37.0) ||
                (_state.CurrentStateVersion >= (decimal)37.001))
            {
                // Need to mark delta as rushed if already sent (e.g. backed out hot state)
                if (_order.OrderRushed && kitchenOrder.IsSent && !kitchenOrder.OrderRushed)
                {
                    kitchenOrder.OrderRushed = true;
                    kitchenOrder.RushedTime = _order.OrderRushedTime;
                }
            }
        }

        /// <summary>
        /// Throws InvalidKitchenQueueException when the kitchen order's queue is missing from the
        /// settings. A positive send number sets the destination and the sent time on every call.
        /// An unsent call stamps the time only on queues that show unsent orders and only once.
        /// </summary>
        private void SetKitchenOrderSendTime(short sendNumber, bool IsSent, IKitchenOrder kitchenOrder)
        {
            var showUnsentOrdersForQueue = GetShowUnsentOrdersForKitchenQueue(kitchenOrder.KitchenQueueId);

            if (sendNumber > 0)
            {
                kitchenOrder.DestinationId = _destinationId;
                // An existing non-zero number is kept. For example, a stored 2 with an incoming 4
                // stays 2.
                kitchenOrder.SendNumber = kitchenOrder.SendNumber == 0 ? sendNumber : kitchenOrder.SendNumber;
                // IsSent can only change from false to true here and is never reset.
                kitchenOrder.IsSent = IsSent ? IsSent : kitchenOrder.IsSent;
                kitchenOrder.SentTime = _sendTime;
            }
            else if (showUnsentOrdersForQueue && kitchenOrder.SentTime == DateTime.MinValue)
            {
                // This runs only when no send number is given, the queue shows unsent orders and
                // SentTime is still MinValue, so an earlier stamp is never overwritten.
                kitchenOrder.SentTime = _sendTime;
            }
        }
    }
}
