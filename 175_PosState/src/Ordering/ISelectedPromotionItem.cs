/*
 * Selected promotion with amount, order and promotion ids, a read-only selection type and a
 * CloneCore copy.
 */
namespace Pos.State.Ordering
{
    public interface ISelectedPromotionItem
    {
        decimal Amount { get; set; }
        long OrderId { get; set; }
        int PromotionId { get; set; }
        SelectedPromotionItemType TypeForSelection { get; }
        ObjectBaseInt32 CloneCore();
    }
}
