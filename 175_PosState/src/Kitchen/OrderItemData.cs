/*
 * Pairs an order item with a parent id; the two-argument constructor passes the item through
 * Guard.ArgumentNotNull before storing it.
 */
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Kitchen
{
	public class OrderItemData
	{
		public OrderItemBase OrderItemBase
		{
			get;set;
		}

		public int OriginalParentId
		{
			get;set;
		}

		public OrderItemData()
		{
		}

		public OrderItemData(OrderItemBase orderItem, int originalParentId)
		{
			OrderItemBase = Guard.ArgumentNotNull(orderItem, nameof(orderItem));
			OriginalParentId = originalParentId;
		}
	}
}
