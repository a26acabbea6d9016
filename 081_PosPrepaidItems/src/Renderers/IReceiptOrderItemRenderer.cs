/*
 * Adds an order item's details to a PrintJob for a printed receipt.
 */
using Pos.State.Ordering;

namespace Pos.PrepaidItems.Renderers
{
    public interface IReceiptOrderItemRenderer
    {
        void AddItemDetail(OrderItem orderItem, PrintJob printJob);
    }
}
