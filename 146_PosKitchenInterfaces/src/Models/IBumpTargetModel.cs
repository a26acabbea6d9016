/*
 * Gives the read-only address of a bump target: its bump number, view id, order id and item id.
 */
namespace Pos.Kitchen.Interfaces.Models;

public interface IBumpTargetModel
{
    int BumpNumber { get; }
    int KitchenOrderId { get; }
    int OrderItemId { get; }
    int ViewId { get; }
}
