/*
 * Per plan and reward, a decimal count with total and redeemed values.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class LoyaltyAwardSummary
    {
        public decimal Count { get; set; }

        public int PlanId { get; set; }

        public decimal RedeemedValue { get; set; }

        public int RewardId { get; set; }

        public decimal Value { get; set; }
    }
}
