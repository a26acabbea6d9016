/*
 * One promotion amount applied to an order item, in OrderItem.Promotions.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderItemPromotion
    {
        public decimal Amount { get; set; }
        public long Id { get; set; }
        public int OrderPromotionId { get; set; }

    }
}
