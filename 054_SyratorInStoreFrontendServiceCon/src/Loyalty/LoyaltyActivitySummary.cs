/*
 * Groups award summaries, plan grants and plan summaries into three lists, each starting empty
 * rather than null.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System.Collections.Generic;

    public class LoyaltyActivitySummary
    {
        public List<LoyaltyAwardSummary> Awards { get; set; } = new List<LoyaltyAwardSummary>();

        public List<LoyaltyPlanGrant> Grants { get; set; } = new List<LoyaltyPlanGrant>();

        public List<LoyaltyPlanSummary> Plans { get; set; } = new List<LoyaltyPlanSummary>();
    }
}
