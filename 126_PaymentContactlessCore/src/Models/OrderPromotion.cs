/*
 * Describes one promotion applied to a ContactlessOrder, listed in its Promotions, with amount,
 * code and name.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderPromotion
    {
        public decimal Amount { get; set; }
        public string Code { get; set; }
        public long Id { get; set; }
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
        public int PromotionId { get; set; }
    }
}
