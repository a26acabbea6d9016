/*
 * Puts the items of an incoming kitchen order onto the matching kitchen order in each listed
 * kitchen queue's state, finding or creating that order first. How the target order is found,
 * created or linked depends on which range the state version falls in. The same version decides
 * which option feeds the expeditor flag, and whether sent times and editing flags are copied.
 * After the target is found, it is marked unbumped, its send details are refreshed, and the
 * subsequent-order helper runs. Then each incoming item not already present is deep-copied onto
 * it, modifiers included.
 */
namespace Pos.State.Processing.Tasks
{
    using System;
    using System.Linq;

    using Exceptions;

    using Helpers;

    using Interfaces;

    using Kitchen;

    using Pos;
    using Pos.Settings;
    using Pos.Utilities;
    using IOrder = Pos.State.Interfaces.IOrder;
    using OrderSequencingTypes = Pos.OrderSequencingTypes;

    /// <summary>
    /// The bump kitchen order to video group task.
    /// </summary>
    public class BumpKitchenOrderToVideoGroupTask
    {
        private readonly IKitchenOrder _kitchenOrder;
        private readonly IOrder _order;
        private readonly DateTime _sendTime;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// Each version range check in Execute compares against this value, so one task can
        /// reproduce the behaviour of several state versions.
        /// </summary>
        private readonly decimal _stateVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="BumpKitchenOrderToVideoGroupTask"/> class.
        /// </summary>
        /// <param name="kitchenOrder">
        /// The kitchen order.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        /// <param name="sendTime">
        /// The send time.
        /// </param>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="state">
        /// The state.
        /// </param>
        /// <param name="stateVersion">
        /// The state version.
        /// </param>
        public BumpKitchenOrderToVideoGroupTask(IKitchenOrder kitchenOrder, IOrder order, DateTime sendTime, ILocationSettings settings, IState state, decimal stateVersion)
        {
            _kitchenOrder = kitchenOrder.ArgumentNotNull(nameof(kitchenOrder));
            _order = order.ArgumentNotNull(nameof(order));
            _sendTime = Guard.ArgumentNotDefault(sendTime, nameof(sendTime));
            _settings = settings.ArgumentNotNull(nameof(settings));
            _state = state.ArgumentNotNull(nameof(state));
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// Bump the kitchen order to video group.
        /// </summary>
        /// <param name="kitchenQueueIds">
        /// The kitchen queue ids.
        /// </param>
        /// <exception cref="InvalidKitchenQueueException">
        /// </exception>
        public void Execute(IdList kitchenQueueIds)
        {
            // Queues are processed in list order, and an invalid id throws only when it is
            // reached, after any earlier queues have already been changed.
            foreach (var kitchenQueueId in kitchenQueueIds)
            {
                var kitchenQueue = _state.KitchenQueues.GetById(kitchenQueueId);
                if (kitchenQueue == null)
                {
                    throw new InvalidKitchenQueueException();
                }

                var kitchenQueueState = _state.GetKitchenQueueState(kitchenQueueId);
                IKitchenOrder kitchenOrder = null;
                // Example: version 38.1100 falls in [38.1080, 39.0000), so no lookup is done here.
                // It then fails the 38.1320 check below, so GetOrAddKitchenOrder is called with
                // the incoming order's id, and because 38.1100 ≥ 38.1060 the incoming SentTime is
                // also copied.
                if (_stateVersion >= (decimal)39.0550 || (_stateVersion >= (decimal)38.1080 && _stateVersion < (decimal)39.0000))
                {
                    // Processing generate the kitchen order thus no need to create in the state.
                    kitchenOrder = null;
                }
                else if ((_stateVersion >= (decimal)37.0320 && _stateVersion < (decimal)38.0000) || (_stateVersion >= (decimal)38.0290 && _stateVersion < (decimal)38.1070))
                {
                    // Several orders can share an order id and send number; a single match is
                    // taken as is, otherwise the one with the incoming order's id is chosen, and
                    // Find returns null when none matches.
                    var kitchenOrders = kitchenQueueState.GetAllKitchenOrdersByOrderIdAndSendNumber(_order.Id, _kitchenOrder.SendNumber);
                    if (kitchenOrders.Count == 1)
                    {
                        kitchenOrder = kitchenOrders[0];
                    }
                    else
                    {
                        var tempKitchenOrder = _kitchenOrder;
                        kitchenOrder = kitchenOrders.Find(ko => ko.Id == tempKitchenOrder.Id);
                    }
                }
                else
                {
                    kitchenOrder = kitchenQueueState.GetKitchenOrderByOrderIdAndSendNumber(_order.Id, _kitchenOrder.SendNumber);
                }

                // No usable order yet: either reuse a linked one or create one through
                // GetOrAddKitchenOrder.
                if (kitchenOrder == null)
                {
                    if ((_stateVersion >= (decimal)38.1320 && _stateVersion < (decimal)39.0000) || (_stateVersion >= (decimal)39.0850))
                    {
                        var tempKitchenOrder = _kitchenOrder;
                        // An order already linked to the incoming one is reused before anything
                        // new is created. A created order gets id 0 here, and its send number is
                        // merged in afterwards.
                        var existed = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(ko => ko.IsLinkedTo(tempKitchenOrder));
                        // Only the source of the expeditor flag differs between these two calls:
                        // newer ranges compare the OrderSequencing option, older ones read
                        // PrioritizeExpediterOnlyOrders. The cast needs _order to be a concrete
                        // Order, or it throws InvalidCastException.
                        if (_stateVersion >= (decimal)45.0030 || (_stateVersion >= (decimal)44.0200 && _stateVersion < (decimal)45.0000))
                        {
                            kitchenOrder = existed ?? kitchenQueueState.GetOrAddKitchenOrder(
                                (Order)_order,
                                _kitchenOrder.LoadBalanceKitchenViewId,
                                kitchenQueue.PrioritizeSubsequentItems,
                                _settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems,
                                kitchenQueue.IsExpediter,
                                0,
                                false);
                        }
                        else
                        {
                            kitchenOrder = existed ?? kitchenQueueState.GetOrAddKitchenOrder(
                                (Order)_order,
                                _kitchenOrder.LoadBalanceKitchenViewId,
                                kitchenQueue.PrioritizeSubsequentItems,
                                _settings.Options.Kitchen.PrioritizeExpediterOnlyOrders,
                                kitchenQueue.IsExpediter,
                                0,
                                false);
                        }

                        KitchenOrderHelper.MergeSendNumber(kitchenOrder, _kitchenOrder.SendNumber);
                    }
                    else
                    {
                        // Unlike the linked branch above, this branch asks for the incoming
                        // order's own id.
                        if (_stateVersion >= (decimal)45.0030 || (_stateVersion >= (decimal)44.0200 && _stateVersion < (decimal)45.0000))
                        {
                            kitchenOrder = kitchenQueueState.GetOrAddKitchenOrder(
                                (Order)_order,
                                _kitchenOrder.LoadBalanceKitchenViewId,
                                kitchenQueue.PrioritizeSubsequentItems,
                                _settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems,
                                kitchenQueue.IsExpediter,
                                _kitchenOrder.Id,
                                false);
                        }
                        else
                        {
                            kitchenOrder = kitchenQueueState.GetOrAddKitchenOrder(
                                (Order)_order,
                                _kitchenOrder.LoadBalanceKitchenViewId,
                                kitchenQueue.PrioritizeSubsequentItems,
                                _settings.Options.Kitchen.PrioritizeExpediterOnlyOrders,
                                kitchenQueue.IsExpediter,
                                _kitchenOrder.Id,
                                false);
                        }
                    }

                    // This copy of the sent time applies only to newly found or created orders.
                    // When SendNumber is positive, it is overwritten with _sendTime a few lines
                    // below.
                    if ((_stateVersion >= (decimal)38.1060 && _stateVersion < (decimal)39.0000) || (_stateVersion >= (decimal)39.0540))
                    {
                        kitchenOrder.SentTime = _kitchenOrder.SentTime;
                    }
                }

                // Reset so the order shows as active again in this queue, even if it had been
                // bumped earlier.
                kitchenOrder.BumpTime = DateTime.MinValue;
                if (_kitchenOrder.SendNumber > 0)
                {
                    kitchenOrder.DestinationId = _kitchenOrder.DestinationId;
                    // An existing nonzero send number is kept; only a zero one takes the incoming
                    // value.
                    kitchenOrder.SendNumber = kitchenOrder.SendNumber == 0 ? _kitchenOrder.SendNumber : kitchenOrder.SendNumber;
                    kitchenOrder.IsSent = _kitchenOrder.IsSent;
                    kitchenOrder.SentTime = _sendTime;
                }
                else if (kitchenQueue.ShowUnsentOrders && kitchenOrder.SentTime == DateTime.MinValue)
                {
                    kitchenOrder.SentTime = _sendTime;
                }

                // Runs after the sent time is settled, since it receives the same _sendTime and
                // the order's first send time.
                KitchenOrderHelper.UpdateSentTimeAndSubsequentSendFlagOfSubsequentKitchenOrder(_stateVersion, kitchenQueueState, kitchenOrder, kitchenQueue.PrioritizeSubsequentItems, _sendTime, _order.FirstSendTime);

                foreach (var item in _kitchenOrder.Items)
                {
                    // Each copy is a single unit (Quantity 1), unbumped, and points at the target
                    // order's id. Its SentTime is _sendTime only if the source item had been sent.
                    var newKitchenOrderItem = new KitchenOrderItem
                        {
                            AutoNumber = item.AutoNumber,
                            BumpTime = DateTime.MinValue,
                            CompositeOrderItemId = item.CompositeOrderItemId,
                            Description = item.Description,
                            Id = item.Id,
                            ItemId = item.ItemId,
                            KitchenOrderId = kitchenOrder.Id,
                            Note = item.Note,
                            OrderTime = item.OrderTime,
                            OriginalParentId = item.OriginalParentId,
                            Person = item.Person,
                            Quantity = 1,
                            SentTime = item.SentTime > DateTime.MinValue ? _sendTime : DateTime.MinValue,
                            SortPriority = item.SortPriority,
                            Voided = item.Voided,
                            Modifiers = GetKitchenOrderItemModifiers(kitchenOrder.Id, item.Modifiers),
                        };

                    // Editing, recalled and edited flags are carried over only in these version
                    // ranges; otherwise they keep their defaults.
                    if (_stateVersion >= (decimal)39.0640 || (_stateVersion >= (decimal)38.1180 && _stateVersion < (decimal)39.0000))
                    {
                        newKitchenOrderItem.IsEditing = item.IsEditing;
                        newKitchenOrderItem.IsRecalled = item.IsRecalled;
                        newKitchenOrderItem.WasEdited = item.WasEdited;
                    }

                    // Items are matched by Id, so bumping the same order again does not duplicate
                    // items already on the target.
                    if (!kitchenOrder.Items.Any(x => x.Id == item.Id))
                    {
                        kitchenOrder.AddItem(newKitchenOrderItem);
                    }
                }
            }
        }
        
        /// <summary>
        /// Recursive deep copy of a modifier tree, keyed by modifier Id, with every level
        /// re-pointed at kitchenOrderId. Recursion depth equals nesting depth, and an empty
        /// collection returns an empty copy.
        /// </summary>
        private KitchenOrderItemModifiers GetKitchenOrderItemModifiers(int kitchenOrderId, KitchenOrderItemModifiers modifiers)
        {
            var orderItemModifiers = new KitchenOrderItemModifiers();
            foreach (var modifier in modifiers.Values)
            {
                var kitchenOrderItemModifier = new KitchenOrderItemModifier
                {
                    Description = modifier.Description,
                    Id = modifier.Id,
                    ItemId = modifier.ItemId,
                    KitchenOrderId = kitchenOrderId,
                    Level = modifier.Level,
                    ModifierCodeId = modifier.ModifierCodeId,
                    SortPriority = modifier.SortPriority,
                    Modifiers = GetKitchenOrderItemModifiers(kitchenOrderId, modifier.Modifiers)
                };

                orderItemModifiers.Add(kitchenOrderItemModifier.Id, kitchenOrderItemModifier);
            }

            return orderItemModifiers;
        }
    }
}
