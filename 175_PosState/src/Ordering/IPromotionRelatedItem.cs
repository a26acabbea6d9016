/*
 * Read-only view of an order entry as promotions see it: id, item id, type, modifiers, price with
 * and without modifiers, and promotions.
 */
namespace Pos.State.Ordering
{
    public interface IPromotionRelatedItem
    {
        bool Deleted { get; }
        string Description { get; }
        int Id { get; }
        int ItemId { get; }
        OrderItemModifiers Modifiers { get; }
        decimal Price { get; }
        decimal PriceWithModifiers { get; }
        OrderItemPromotions Promotions { get; }
        OrderEntryType Type { get; }
    }
}
