/*
 * Pairs a plan id with a value; the two-argument constructor sets both, while the empty one leaves
 * both at 0.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class LoyaltyPlanActivity
    {
        public LoyaltyPlanActivity()
        {
        }

        public LoyaltyPlanActivity(int loyaltyPlanId, decimal value)
        {
            LoyaltyPlanId = loyaltyPlanId;
            Value = value;
        }

        public int LoyaltyPlanId { get; set; }

        public decimal Value { get; set; }
    }
}
