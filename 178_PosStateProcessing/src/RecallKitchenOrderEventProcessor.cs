/*
 * Marks a kitchen order as recalled on one or more kitchen queues and records one
 * KitchenOrderRecalledEventArgs per queue it touches. Validate loads the event's terminal, queue
 * configuration, queue state and kitchen order into fields, and Process reads those fields, so
 * Validate must run first. Process picks one of three strategies by state version: recall in a
 * single queue, recall across linked queues found as queue/order pairs, or recall across linked
 * queues found by id and looked up again. Every strategy ends in a RecallKitchenOrderToQueue
 * overload, which marks the order recalled through KitchenOrderHelper and builds the args.
 */
using System;
using System.Collections.Generic;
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
    public class RecallKitchenOrderEventProcessor : StateEventProcessor<RecallKitchenOrderEvent>, IEventProcessorWithEventArgsList<KitchenOrderRecalledEventArgs>
    {
        /// <summary>
        /// Queue configuration for the event's KitchenQueueId. Its BumpFromOtherKitchenQueues,
        /// LimitByKitchenQueues and KitchenQueueIds settings decide which other queues are
        /// searched.
        /// </summary>
        private Pos.KitchenQueue _kitchenQueue;

        private IKitchenQueueState _kitchenQueueState;

        /// <summary>
        /// The kitchen order with the event's KitchenOrderId in the event's queue. Validate leaves
        /// it null instead of throwing when no such order exists, and Process then logs and returns
        /// without recalling anything. Its Id, SendNumber and IsLinkedTo are the keys used to find
        /// the same order in other queues.
        /// </summary>
        private IKitchenOrder _originalKitchenOrder;

        /// <summary>
        /// Gets one entry for each queue the order was recalled on. It stays empty when the order
        /// is missing or no queue matched.
        /// </summary>
        public List<KitchenOrderRecalledEventArgs> EventArgsList { get; }

        public RecallKitchenOrderEventProcessor(RecallKitchenOrderEvent recallKitchenOrderEvent, ILocationSettings settings, IState state, ILoggerFactory loggerFactory)
            : base(recallKitchenOrderEvent, settings, state, loggerFactory)
        {
            EventArgsList = new List<KitchenOrderRecalledEventArgs>();
        }

        protected override void Process()
        {
            if (_originalKitchenOrder == null)
            {
                Logger?.LogError("_originalKitchenOrder could not be found.");
                return;
            }

            // From state version 5.0003, the parent order's ModifiedTime takes the event's
            // creation time. A missing order is skipped without error.
            if (State.CurrentStateVersion >= 5.0003m)
            {
                Order orderById = State.GetOrder(_originalKitchenOrder.OrderId, false);
                if (orderById != null)
                {
                    orderById.ModifiedTime = StateEvent.Created;
                }
            }

            // The version ranges overlap, so the first test that matches wins. Example: 3.9070
            // fails this test because it is below 3.9087, passes the next test because it is at
            // least 3.9067, and recalls across linked queues. 3.8100 fails both tests and takes
            // the queue-id path.
            if ((State.CurrentStateVersion >= 3.81340m && State.CurrentStateVersion < 3.90000m) || State.CurrentStateVersion >= 3.90870m)
            {
                Tuple<IKitchenQueueState, IKitchenOrder> queueAndKitchenOrderToRecall;
                // Only the narrow ranges 3.8134 to 3.8135 and 3.9087 to 3.9088 search the queue
                // again by IsLinkedTo. Newer versions reuse the queue state and order that
                // Validate found.
                if ((State.CurrentStateVersion >= 3.81350m && State.CurrentStateVersion < 3.90000m) || State.CurrentStateVersion >= 3.90880m)
                {
                    queueAndKitchenOrderToRecall = new Tuple<IKitchenQueueState, IKitchenOrder>(_kitchenQueueState, _originalKitchenOrder);
                }
                else
                {
                    queueAndKitchenOrderToRecall = GetKitchenQueueAndKitchenOrderForRecall();
                }

                KitchenOrderRecalledEventArgs kitchenOrderRecalledEventArgs = RecallKitchenOrderToQueue(queueAndKitchenOrderToRecall);
                EventArgsList.Add(kitchenOrderRecalledEventArgs);
            }
            else if ((State.CurrentStateVersion >= 3.81220m && State.CurrentStateVersion < 3.90000m) || State.CurrentStateVersion >= 3.90670m)
            {
                List<Tuple<IKitchenQueueState, IKitchenOrder>> queuesAndKitchenOrders = GetKitchenQueuesAndKitchenOrder();
                foreach (Tuple<IKitchenQueueState, IKitchenOrder> queueAndKitchenOrders in queuesAndKitchenOrders)
                {
                    KitchenOrderRecalledEventArgs kitchenOrderRecalledEventArgs = RecallKitchenOrderToQueue(queueAndKitchenOrders);
                    EventArgsList.Add(kitchenOrderRecalledEventArgs);
                }
            }
            else
            {
                // Each id is looked up again and throws on a miss. If one throws part way through,
                // the queues before it are already marked recalled and their args already added.
                List<int> kitchenQueueIds = GetKitchenQueuesToRecallKitchenOrderTo();
                foreach (int kitchenQueue in kitchenQueueIds)
                {
                    KitchenOrderRecalledEventArgs kitchenOrderRecalledEventArgs = RecallKitchenOrderToQueue(kitchenQueue);
                    EventArgsList.Add(kitchenOrderRecalledEventArgs);
                }
            }
        }

        protected override void Validate()
        {
            // If the terminal exists but is not a KitchenTerminalState, this cast throws
            // InvalidCastException. ValidateEventData logs it the same way as the explicit
            // exceptions below.
            KitchenTerminalState terminalState = (KitchenTerminalState)State.GetTerminalState(StateEvent.TerminalId);
            if (terminalState == null)
            {
                throw new InvalidTerminalException();
            }

            _kitchenQueue = ((ILocationState)State).KitchenQueues.GetById(StateEvent.KitchenQueueId);
            if (_kitchenQueue == null)
            {
                throw new InvalidKitchenQueueException();
            }

            _kitchenQueueState = ((ILocationState)State).GetKitchenQueueState(StateEvent.KitchenQueueId);
            if (_kitchenQueueState == null)
            {
                throw new InvalidKitchenQueueException();
            }

            _originalKitchenOrder = _kitchenQueueState.GetKitchenOrderByKitchenOrderId(StateEvent.KitchenOrderId);
        }

        /// <summary>
        /// Matches the base version, except that the log names the event type with a fixed string
        /// instead of StateEvent.Type.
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
                Logger.LogError(ex, "Error occurred while processing event data for {Type}. Could not load one or more state data for terminal Id: {TerminalId}.", "RecallKitchenOrderEvent", StateEvent.TerminalId);
                return false;
            }
        }

        /// <summary>
        /// Builds the queue ids for the oldest recall path, with the event's queue first. If that
        /// queue takes bumps from other queues, the candidates are its KitchenQueueIds when
        /// LimitByKitchenQueues is set, and otherwise every queue at the location. A candidate is
        /// kept only if it holds an order with the event's OrderId and the same SendNumber.
        /// Example: queue 1 is linked to queues 2 and 3, and a match exists only in 3, so the
        /// result is [1, 3].
        /// </summary>
        private List<int> GetKitchenQueuesToRecallKitchenOrderTo()
        {
            List<int> kitchenQueueIds = new List<int> { _kitchenQueue.Id };

            if (!_kitchenQueue.BumpFromOtherKitchenQueues)
            {
                return kitchenQueueIds;
            }

            var linkedKitchenQueueIds = _kitchenQueue.LimitByKitchenQueues
                ? _kitchenQueue.KitchenQueueIds
                : ((ILocationState)State).KitchenQueues.Values.Select(x => x.Id).ToList();

            foreach (int id in linkedKitchenQueueIds)
            {
                // Skips the event's own queue and repeated ids, so no queue is recalled twice.
                if (kitchenQueueIds.Contains(id))
                {
                    continue;
                }

                var kitchenQueueState = ((ILocationState)State).GetKitchenQueueState(id);
                KitchenOrder linkedKitchenOrder = kitchenQueueState?.KitchenOrders.Values.FirstOrDefault(x => x.OrderId == StateEvent.OrderId && x.SendNumber == _originalKitchenOrder.SendNumber);
                if (linkedKitchenOrder != null)
                {
                    kitchenQueueIds.Add(id);
                }
            }

            return kitchenQueueIds;
        }

        private KitchenOrderRecalledEventArgs RecallKitchenOrderToQueue(int kitchenQueueId)
        {
            var kitchenQueueState = ((ILocationState) this.State).GetKitchenQueueState(kitchenQueueId);
            if (kitchenQueueState == null)
            {
                throw new InvalidKitchenQueueException(kitchenQueueId);
            }

            IKitchenOrder kitchenOrder;
            // From 3.8116 to 3.9 inclusive, and from 3.9062 on, the order is matched by the same
            // kitchen order Id as _originalKitchenOrder. Earlier versions match by the event's
            // OrderId plus SendNumber.
            if (this.State.CurrentStateVersion >= 3.81160m && this.State.CurrentStateVersion <= 3.90000m ||
                this.State.CurrentStateVersion >= 3.90620m)
            {
                kitchenOrder = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(x => x.Id == _originalKitchenOrder.Id);
                if (kitchenOrder == null)
                {
                    throw new InvalidKitchenOrderException();
                }
            }
            else
            {
                kitchenOrder = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(x => x.OrderId == StateEvent.OrderId && x.SendNumber == _originalKitchenOrder.SendNumber);
                if (kitchenOrder == null)
                {
                    throw new InvalidKitchenOrderException();
                }
            }

            // The helper receives the event version and LastRecallTimeWithRecallLastBumpedBehavior
            // along with this queue's order.
            KitchenOrderHelper.SetKitchenOrderToRecalled(StateEvent.Version, kitchenQueueState, kitchenOrder, StateEvent.LastRecallTimeWithRecallLastBumpedBehavior);

            var order = ((ILocationState)State).Orders.GetById(kitchenOrder.OrderId);

            KitchenOrderRecalledEventArgs eventArgs;

            // When no POS order matches, the args report Training as false and Closed as true.
            if (order == null)
            {
                eventArgs = new KitchenOrderRecalledEventArgs(
                    kitchenQueueId,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    false,
                    true);
            }
            else
            {
                eventArgs = new KitchenOrderRecalledEventArgs(
                    kitchenQueueId,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    order.Training,
                    order.Closed);
            }

            return eventArgs;
        }

        /// <summary>
        /// Used only by the narrow single-queue ranges. It returns the first order in the event's
        /// queue that is linked to _originalKitchenOrder.
        /// </summary>
        private Tuple<IKitchenQueueState, IKitchenOrder> GetKitchenQueueAndKitchenOrderForRecall()
        {
            IKitchenQueueState kitchenQueueState = ((ILocationState) State).GetKitchenQueueState(_kitchenQueue.Id);
            KitchenOrder kitchenOrder = kitchenQueueState?.KitchenOrders.Values.FirstOrDefault(x => x.IsLinkedTo(_originalKitchenOrder));

            return new Tuple<IKitchenQueueState, IKitchenOrder>(kitchenQueueState, kitchenOrder);
        }

        /// <summary>
        /// Builds queue/order pairs for the multi-queue path. The candidate ids can repeat, because
        /// AddRange does not deduplicate, so the check below skips a queue that already produced a
        /// pair. Queues with no state or no matching order are left out, so the result may be
        /// empty.
        /// </summary>
        private List<Tuple<IKitchenQueueState, IKitchenOrder>> GetKitchenQueuesAndKitchenOrder()
        {
            var queuesAndKitchenOrders = new List<Tuple<IKitchenQueueState, IKitchenOrder>>();

            var kitchenQueueIds = new List<int> { _kitchenQueue.Id };

            if (_kitchenQueue.BumpFromOtherKitchenQueues)
            {
                kitchenQueueIds.AddRange(_kitchenQueue.LimitByKitchenQueues
                    ? _kitchenQueue.KitchenQueueIds
                    : ((ILocationState)State).KitchenQueues.Values.Select(x => x.Id));
            }

            foreach (int kitchenQueueId in kitchenQueueIds)
            {
                // Item1 is never null here. A pair is only added when an order was found, and
                // finding one requires a non-null queue state.
                if (queuesAndKitchenOrders.Any(x => x.Item1.Id == kitchenQueueId))
                {
                    continue;
                }

                var kitchenQueueState = ((ILocationState)State).GetKitchenQueueState(kitchenQueueId);

                KitchenOrder kitchenOrder;
                // From 3.8132 up to 3.9, and from 3.9085 on, orders are matched through
                // IsLinkedTo. Earlier versions compare the event's OrderId and the SendNumber.
                if (this.State.CurrentStateVersion >= 3.81320m && this.State.CurrentStateVersion < 3.90000m || this.State.CurrentStateVersion >= 3.90850m)
                {
                    kitchenOrder = kitchenQueueState?.KitchenOrders.Values
                        .FirstOrDefault(x => x.IsLinkedTo(_originalKitchenOrder));
                }
                else
                {
                    kitchenOrder = kitchenQueueState?.KitchenOrders.Values
                        .FirstOrDefault(x => x.OrderId == StateEvent.OrderId && x.SendNumber == _originalKitchenOrder.SendNumber);
                }

                if (kitchenOrder != null)
                {
                    queuesAndKitchenOrders.Add(new Tuple<IKitchenQueueState, IKitchenOrder>(kitchenQueueState, kitchenOrder));
                }
            }

            return queuesAndKitchenOrders;
        }

        /// <summary>
        /// Handles a pair that has already been found, so it does no lookup. The queue id for the
        /// args comes from the queue state itself.
        /// </summary>
        private KitchenOrderRecalledEventArgs RecallKitchenOrderToQueue(Tuple<IKitchenQueueState, IKitchenOrder> tuple)
        {
            var kitchenQueueState = tuple.Item1;
            var kitchenOrder = tuple.Item2;

            KitchenOrderHelper.SetKitchenOrderToRecalled(StateEvent.Version, kitchenQueueState, kitchenOrder, StateEvent.LastRecallTimeWithRecallLastBumpedBehavior);

            var order = ((ILocationState)State).Orders.GetById(kitchenOrder.OrderId);

            KitchenOrderRecalledEventArgs eventArgs;

            if (order == null)
            {
                eventArgs = new KitchenOrderRecalledEventArgs(
                    kitchenQueueState.Id,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    false,
                    true);
            }
            else
            {
                eventArgs = new KitchenOrderRecalledEventArgs(
                    kitchenQueueState.Id,
                    kitchenOrder.SendNumber,
                    kitchenOrder.OrderId,
                    order.Training,
                    order.Closed);
            }

            return eventArgs;
        }
    }
}
