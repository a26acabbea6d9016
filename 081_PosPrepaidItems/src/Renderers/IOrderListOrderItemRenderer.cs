/*
 * Turns an order item into lines of detail text for the order list.
 */
using Pos.State.Ordering;

namespace Pos.PrepaidItems.Renderers
{
    public interface IOrderListOrderItemRenderer
    {
        string[] GetItemDetails(OrderItem item);
    }
}
