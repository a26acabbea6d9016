/*
 * Tells whether a selected promotion belongs to the whole order or to one order item.
 */
namespace Pos.State.Ordering
{
    public enum SelectedPromotionItemType : byte
    {
        OrderPromotion = 0,
        OrderItemPromotion = 1
    }
}
