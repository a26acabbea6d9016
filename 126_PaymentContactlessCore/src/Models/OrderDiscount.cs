/*
 * Describes one discount on a ContactlessOrder, held in its Discounts list, with amount and name.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderDiscount
    {
        public decimal Amount { get; set; }
        public int DiscountId { get; set; }
        public int Id { get; set; }
        public int LoyaltyRewardId { get; set; }
        public string Name { get; set; }
    }
}
