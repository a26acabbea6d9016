/*
 * Holds a donation amount for one order item, kept in OrderItem.Donations, with charity id.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderItemDonation
    {
        public int OrderDonationId { get; set; }
        public int OrderItemId { get; set; }
        public int CharityId { get; set; }
        public decimal Amount { get; set; }
        public int  Id { get; set; }
    }
}
