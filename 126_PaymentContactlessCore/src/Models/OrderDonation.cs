/*
 * Describes one donation on a ContactlessOrder, held in its Donations list, with amount and
 * charity.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderDonation
    {
        public decimal Amount { get; set; }
        public int CharityId { get; set; }
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
    }
}
