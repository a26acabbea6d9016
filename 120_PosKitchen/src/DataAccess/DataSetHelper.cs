using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.Windows.DataAccess.Kitchen;

namespace Pos.Kitchen.DataAccess
{
    /// <summary>
    /// The kitchen screen's orders of a queue in the other sequences it shows: by priority, and by
    /// the time the register orders were paid.
    /// </summary>
    public class DataSetHelper : DataSetHelperBase
    {
        public DataSetHelper(IState state)
            : base(state)
        {
        }

        /// <summary>
        /// The orders of the view, paid orders first in the order they were paid, then the unpaid
        /// ones in queue order. When the out-of-sequence orders are only to be notified, the
        /// queue order stays and each paid order shown after an order paid later (or not yet) is
        /// marked OutOfSequence; else the orders are rearranged and those moved ahead get
        /// HasSequenceLeftArrow.
        /// </summary>
        public List<IKitchenOrder> GetOrdersForDisplayByPaidTime(KitchenQueue queue, Orders orders, int kitchenViewId, bool isNotifyOutOfPaidSequenceOrders)
        {
            var byQueueIndex = GetOrdersForDisplayByQueueIndex(queue, kitchenViewId);
            DateTime? PaidTime(IKitchenOrder kitchenOrder) => orders.GetById(kitchenOrder.OrderId)?.FirstPaidTime ?? kitchenOrder.FirstPaidTime;
            var byPaidTime = byQueueIndex.OrderBy(o => PaidTime(o) == null).ThenBy(o => PaidTime(o)).ToList();

            if (isNotifyOutOfPaidSequenceOrders)
            {
                for (var i = 0; i < byQueueIndex.Count; i++)
                {
                    var paidTime = PaidTime(byQueueIndex[i]);
                    byQueueIndex[i].OutOfSequence = paidTime != null && byQueueIndex.Take(i).Any(o => PaidTime(o) == null || PaidTime(o) > paidTime);
                }

                return byQueueIndex;
            }

            for (var i = 0; i < byPaidTime.Count; i++)
            {
                byPaidTime[i].HasSequenceLeftArrow = byQueueIndex.IndexOf(byPaidTime[i]) > i;
            }

            return byPaidTime;
        }

        /// <summary>
        /// The orders of the terminal's view of the queue, highest priority first, each priority
        /// in queue order.
        /// </summary>
        public List<IKitchenOrder> GetOrdersForDisplayByPriorityAndQueueIndex(KitchenQueue queue, int terminalId)
        {
            var terminalState = State.GetTerminalState(terminalId) as KitchenTerminalState;
            var viewState = terminalState?.SecondaryKitchenViewState?.QueueIdInEffect == queue.Id ? terminalState.SecondaryKitchenViewState : terminalState?.PrimaryKitchenViewState;

            return GetOrdersForDisplayByQueueIndex(queue, viewState?.KitchenViewId ?? 0).OrderByDescending(o => o.Priority).ToList();
        }

        /// <summary>
        /// The average time from sent to bumped of the queue's bumped orders; zero when none is
        /// bumped yet.
        /// </summary>
        public TimeSpan GetAverageBumpTime(KitchenQueue queue)
        {
            var bumped = GetQueueOrders(queue).GetFilteredOrders(o => o.IsBumped);

            return bumped.Count == 0 ? TimeSpan.Zero : TimeSpan.FromTicks((long)bumped.Average(o => (o.BumpTime - o.SentTime).Ticks));
        }

        public bool IsLaneUsingPaidExpoSequence(int laneId)
        {
            return State.GetLaneState(laneId)?.UsePaidOrderSequenceForExpo == true;
        }
    }
}
