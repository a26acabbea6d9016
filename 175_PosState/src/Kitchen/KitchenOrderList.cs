using System.Collections.Generic;
using System.Linq;
using Pos.State.Interfaces;

namespace Pos.State.Kitchen
{
	public sealed class KitchenOrderList : List<IKitchenOrder>
	{
		public KitchenOrderList()
		{
		}

		public KitchenOrderList(List<IKitchenOrder> orders)
		{
			AddRange(orders);
		}

		/// <summary>
		/// Bumped orders are hidden, as are orders load-balanced to another view; a load-balance
		/// view Id of 0 means any view may show it.
		/// </summary>
		private bool CanOrderBeDisplayed(IKitchenOrder kitchenOrder, KitchenQueue queue, int kitchenViewId)
		{
		    //get rid of kitchen orders that don't belong to this kitchen view
            //and those that have been bumped. Sent orders will always appear
            //otherwise we check if we are showing unsent orders (should only be
            //for the printer view queues)

		    if (kitchenOrder.IsBumped) return false;

		    if (kitchenOrder.LoadBalanceKitchenViewId != kitchenViewId &&
		        kitchenOrder.LoadBalanceKitchenViewId != 0) return false;

		    if (queue.ShowUnsentOrders || kitchenOrder.IsSent) return true;

		    return false;
		}

        /// <summary>
        /// Appends to this list rather than replacing it, so call it on an empty list to avoid
        /// duplicates.
        /// </summary>
        public void PopulateValidOrdersFromQueue(IKitchenQueueState queueState, IState state)
        {
            //get rid of all the orders without items,
            //then filter out refunded orders
            var filteredOrders = queueState
                .KitchenOrders.Values
                .Where(i => i.Items.Count > 0)
                .Where(i => state.Orders.GetById(i.OrderId) == null || !state.Orders.GetById(i.OrderId).Refund);

            foreach (var order in filteredOrders)
            {
                // Display flags are reset so they can be recalculated for this pass.
                order.OutOfSequence = order.HasSequenceLeftArrow = false;
                Add(order);
            }
        }

		public KitchenOrderList GetOrdersToDisplay(KitchenQueue queue, int kitchenViewId)
		{
			return GetFilteredOrders(i => CanOrderBeDisplayed(i, queue, kitchenViewId));
		}

		public KitchenOrderList GetFilteredOrders(System.Func<IKitchenOrder, bool> filterFunc)
		{
			return new KitchenOrderList(this.Where(filterFunc).ToList());
		}

		/// <summary>
		/// Manually indexed orders come first (false sorts before true), then by manual index;
		/// OrderBy is stable, so ties keep list order.
		/// </summary>
		public KitchenOrderList GetOrdersSortedByManualIndex()
		{
			return new KitchenOrderList(this.OrderBy(i => !i.IsManuallyIndexed).ThenBy(i => i.ManualSortIndex).ToList());
		}

		public KitchenOrderList GetOrdersSortedByQueueIndex()
		{
			return new KitchenOrderList(this.OrderBy(i => i.KitchenQueueIndex).ToList());
		}

		public KitchenOrderList GetOrdersSortedByManualIndexThenByQueueIndex()
		{
			// Within each group, manual index comes before queue index, so queue index only
			// breaks ties.
			return new KitchenOrderList(this.OrderBy(i => !i.IsManuallyIndexed).ThenBy(i => i.ManualSortIndex).ThenBy(i => i.KitchenQueueIndex).ToList());
		}
	}
}
