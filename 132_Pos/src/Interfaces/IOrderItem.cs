/*
 * Order-line contract: cleared, deleted and voided flags, a discounted price with modifiers, and
 * discount and promotion values.
 */
namespace Pos.Interfaces
{
    public interface IOrderItem
    {
        bool Cleared { get; set; }
        bool Deleted { get; set; }
        bool Voided { get; set; }
        decimal DiscountedPriceWithModifiers { get; }
        decimal GetValueOfDiscounts();
        decimal GetValueOfPromotions();
    }
}
