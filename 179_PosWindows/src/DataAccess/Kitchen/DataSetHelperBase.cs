using Pos.State;
using Pos.State.Kitchen;

namespace Pos.Windows.DataAccess.Kitchen
{
    /// <summary>
    /// Reads the kitchen orders a queue holds in the state: the orders that have items and are no
    /// refund, as the kitchen screens show them.
    /// </summary>
    public class DataSetHelperBase
    {
        protected readonly IState State;

        public DataSetHelperBase(IState state)
        {
            State = state;
        }

        /// <summary>
        /// The orders a kitchen view of the queue shows (not bumped, sent or the queue shows
        /// unsent ones, not load-balanced to another view), in queue order.
        /// </summary>
        public KitchenOrderList GetOrdersForDisplayByQueueIndex(KitchenQueue queue, int kitchenViewId)
        {
            return GetQueueOrders(queue).GetOrdersToDisplay(queue, kitchenViewId).GetOrdersSortedByQueueIndex();
        }

        /// <summary>
        /// The number of orders in the queue that are not bumped yet.
        /// </summary>
        public int GetQueueOrderCount(KitchenQueue queue)
        {
            return GetQueueOrders(queue).GetFilteredOrders(i => !i.IsBumped).Count;
        }

        protected KitchenOrderList GetQueueOrders(KitchenQueue queue)
        {
            var orders = new KitchenOrderList();
            var queueState = State.GetKitchenQueueState(queue.Id);
            if (queueState != null)
            {
                orders.PopulateValidOrdersFromQueue(queueState, State);
            }
            return orders;
        }
    }
}
