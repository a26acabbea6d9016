/*
 * Immutable record naming what a bump acts on: the view, the kitchen order, a bump number and,
 * optionally, one order item.
 */
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class BumpTargetModel : IBumpTargetModel
    {
        public int BumpNumber { get; }
        public int KitchenOrderId { get; }
        public int OrderItemId { get; }
        public int ViewId { get; }

        /// <summary>
        /// Order-level target: OrderItemId keeps its default of 0.
        /// </summary>
        public BumpTargetModel(int viewId, int kitchenOrderId, int bumpNumber)
        {
            ViewId = viewId;
            KitchenOrderId = kitchenOrderId;
            BumpNumber = bumpNumber;
        }

        public BumpTargetModel(int viewId, int kitchenOrderId, int orderItemId, int bumpNumber)
        {
            ViewId = viewId;
            KitchenOrderId = kitchenOrderId;
            OrderItemId = orderItemId;
            BumpNumber = bumpNumber;
        }
    }
}
