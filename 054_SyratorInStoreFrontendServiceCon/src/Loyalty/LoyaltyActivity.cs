/*
 * Bundles an order's loyalty activity with per-plan value entries, the acting employee id and two
 * flags; the plan list starts empty.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System.Collections.Generic;

    public class LoyaltyActivity
    {
        public int EmployeeId { get; set; }

        public OrderLoyaltyActivity OrderLoyaltyActivity { get; set; }

        public bool SendCustomerEmails { get; set; }

        public bool WasApprovedByMaster { get; set; }

        public List<LoyaltyPlanActivity> LoyaltyPlanActivities { get; set; } = new List<LoyaltyPlanActivity>();
    }
}
