/*
 * Pairs a plan id with a decimal value, the same shape as LoyaltyPlanActivity.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class LoyaltyPlanGrant
    {
        public int PlanId { get; set; }

        public decimal Value { get; set; }
    }
}
