/*
 * A discount amount tied to a loyalty reward id and an external account string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class LoyaltyDiscount
    {
        public decimal Amount { get; set; }

        public string ExternalLoyaltyAccount { get; set; }

        public int LoyaltyRewardId { get; set; }
    }
}
