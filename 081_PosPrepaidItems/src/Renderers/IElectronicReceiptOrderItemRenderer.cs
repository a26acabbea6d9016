/*
 * Turns an order item into lines of detail text for an electronic receipt.
 */
using Pos.State.Ordering;

namespace Pos.PrepaidItems.Renderers
{
    public interface IElectronicReceiptOrderItemRenderer
    {
        string[] GetItemDetails(OrderItem item);
    }
}
