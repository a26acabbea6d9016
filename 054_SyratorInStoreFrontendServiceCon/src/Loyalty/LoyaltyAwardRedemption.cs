/*
 * Differs from the LoyaltyAwards type of the same name: award id, employee, order activity.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class LoyaltyAwardRedemption
    {
        public int AwardId { get; set; }

        public int EmployeeId { get; set; }

        public OrderLoyaltyActivity OrderLoyaltyActivity { get; set; }
    }
}
