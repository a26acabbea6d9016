/*
 * Recalls a bumped kitchen order on the queue used by a kitchen terminal and, when that queue
 * bumps from other queues, on each eligible other queue holding the same order. Process first
 * gathers the queue ids, then marks the order recalled in each queue and records one
 * KitchenOrderRecalledEventArgs per queue in EventArgsList. Ranges of the event's Version decide
 * which lookups and which recall steps run; Validate does nothing.
 */
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Processing.Helpers;
using Pos.State.Kitchen;
using Pos.State.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Processing {
    public class RecallKitchenOrderEventPre51Processor : EventProcessor, IEventProcessorWithEventArgsList<KitchenOrderRecalledEventArgs> {
        private readonly RecallKitchenOrderEvent _recallOrderEvent;
        private readonly IState _state;

        /// <summary>
        /// Reports the event's version, not the state's, and this is the value handed to the recall
        /// helper.
        /// </summary>
        public decimal CurrentStateVersion {
            get { return _recallOrderEvent.Version; }
        }

        public List<KitchenOrderRecalledEventArgs> EventArgsList { get; }

        public RecallKitchenOrderEventPre51Processor(
            RecallKitchenOrderEvent recallOrderRecallOrderEvent,
            IState state) {
            _recallOrderEvent = recallOrderRecallOrderEvent;
            _state = state;
            EventArgsList = new List<KitchenOrderRecalledEventArgs>();
        }

        protected override void Process() {

            // A missing terminal throws InvalidTerminalException; a terminal that is not a
            // KitchenTerminalState fails the cast with InvalidCastException first.
            var kitchenTerminalState =
                (KitchenTerminalState)_state.GetTerminalState(_recallOrderEvent.TerminalId)
                ?? throw new InvalidTerminalException();

            // Placeholder kept when the version is outside the ranges below, in which case its
            // SendNumber is the default of a new KitchenOrder. For example, version 36.0050 lies
            // between 36.0010 and 36.0090, so the lookup is skipped.
            IKitchenOrder originalKitchenOrder = new KitchenOrder();
            if ((_recallOrderEvent.Version >= 35.0280m && _recallOrderEvent.Version < 36.0010m)
                || _recallOrderEvent.Version >= 36.0090m) {
                var originalKitchenQueue = _state.GetKitchenQueueState(kitchenTerminalState.UseQueueId)
                                           ?? throw new InvalidKitchenQueueException();

                originalKitchenOrder =
                    originalKitchenQueue.GetKitchenOrderByKitchenOrderId(_recallOrderEvent.KitchenOrderId) ??
                    throw new InvalidKitchenOrderException(_recallOrderEvent.KitchenOrderId);
            }

            // The terminal's own queue is listed first, so the search below never adds it twice.
            var queueIds = new List<int> { kitchenTerminalState.UseQueueId };

            if (_recallOrderEvent.Version >= 33.07m) {
                var kitchenQueueId = kitchenTerminalState.UseQueueId;
                var currentKitchenQueue = _state.KitchenQueues.GetById(kitchenQueueId);
                // Other queues are searched only at version 33.07 or later and when this queue
                // bumps from others. With LimitByKitchenQueues set, only queues listed in
                // KitchenQueueIds qualify; otherwise every queue does.
                if (currentKitchenQueue.BumpFromOtherKitchenQueues) {
                    foreach (var otherKitchenQueue in _state.KitchenQueues.Values) {
                        if (!queueIds.Contains(otherKitchenQueue.Id)) {
                            if ((currentKitchenQueue.KitchenQueueIds.Contains(otherKitchenQueue.Id) &&
                                 currentKitchenQueue.LimitByKitchenQueues)
                                || !currentKitchenQueue.LimitByKitchenQueues) {
                                var otherKitchenQueueState = _state.GetKitchenQueueState(otherKitchenQueue.Id);
                                // Queues without state are skipped here, whereas the recall loop
                                // below throws for a missing queue state.
                                if (otherKitchenQueueState != null) {
                                    var kitchenOrder = otherKitchenQueueState.GetKitchenOrderByKitchenOrderId(_recallOrderEvent.KitchenOrderId);

                                    if ((_recallOrderEvent.Version >= 35.0280m && _recallOrderEvent.Version < 36.0010m)
                                        || _recallOrderEvent.Version >= 36.0090m) {
                                        // In these version ranges the match is by OrderId and the
                                        // original SendNumber rather than by kitchen order id, and
                                        // it replaces the result of the id lookup above.
                                        kitchenOrder = otherKitchenQueueState.KitchenOrders.Values
                                               .FirstOrDefault(i => i.OrderId == _recallOrderEvent.OrderId && i.SendNumber == originalKitchenOrder.SendNumber);
                                    }

                                    if (kitchenOrder != null) {
                                        queueIds.Add(otherKitchenQueue.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (var queueId in queueIds) {
                var kitchenQueueState = _state.GetKitchenQueueState(queueId)
                                   ?? throw new InvalidKitchenQueueException();

                var originalOrder = kitchenQueueState.GetKitchenOrderByKitchenOrderId(_recallOrderEvent.KitchenOrderId);

                if ((_recallOrderEvent.Version >= 35.0280m && _recallOrderEvent.Version < 36.0010m)
                    || _recallOrderEvent.Version >= 36.0090m) {
                    originalOrder = kitchenQueueState.KitchenOrders.Values
                                .FirstOrDefault(i => i.OrderId == _recallOrderEvent.OrderId && i.SendNumber == originalKitchenOrder.SendNumber);
                }

                // Each collected queue must still hold the order; a miss throws
                // InvalidKitchenOrderException.
                if (originalOrder == null) {
                    throw new InvalidKitchenOrderException();
                }

                //need to pass this version flag down to event args since we are changing the way the event manipulates the
                //underpinning state
                if ((_recallOrderEvent.Version >= 38.1010m && _recallOrderEvent.Version < 39.0000m)
                    || _recallOrderEvent.Version >= 39.0010m) {
                    // Versions from 38.1010 below 39.0000, or from 39.0010 upward, hand the recall
                    // to KitchenOrderHelper along with the event version; older events are
                    // recalled inline below.
                    KitchenOrderHelper.SetKitchenOrderToRecalled(CurrentStateVersion, kitchenQueueState, originalOrder, _recallOrderEvent.LastRecallTimeWithRecallLastBumpedBehavior);
                }
                else {
                    // Clears the bump time and device by setting them to DateTime.MinValue and 0,
                    // updates the queue's last-recalled index and resets each item's bump time.
                    originalOrder.IsRecalled = true;
                    originalOrder.BumpTime = DateTime.MinValue;
                    originalOrder.BumpDeviceId = 0;
                    originalOrder.LastRecallTimeWithRecallLastBumpedBehavior = _recallOrderEvent.LastRecallTimeWithRecallLastBumpedBehavior;
                    kitchenQueueState.SetLastRecalledOrderKitchenQueueIndex(originalOrder);

                    foreach (var item in originalOrder.Items) {
                        item.BumpTime = DateTime.MinValue;
                    }
                }

                EventArgsList.Add(CreateKitchenOrderRecalledEventArgs(queueId, originalOrder.SendNumber, originalOrder.OrderId));
            }
        }

        private KitchenOrderRecalledEventArgs CreateKitchenOrderRecalledEventArgs(int kitchenQueueId, short sendNumber, long orderId) {
            // If the order is no longer in state, the args report Training false and Closed true.
            var order = _state.Orders.GetById(orderId);

            return order == null
                ? new KitchenOrderRecalledEventArgs(kitchenQueueId, sendNumber, orderId, false, true)
                : new KitchenOrderRecalledEventArgs(kitchenQueueId, sendNumber, orderId, order.Training, order.Closed);
        }

        protected override void Validate() {}
    }
}
