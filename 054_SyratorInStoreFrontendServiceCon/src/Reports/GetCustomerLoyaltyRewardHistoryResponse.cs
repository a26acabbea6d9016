/*
 * Three report row lists for activities, orders and rewards, each starting empty, so an empty
 * history needs no null checks.
 */
namespace Syrator.InStoreFrontendService.Contracts.Reports
{
    using System.Collections.Generic;

    public class GetCustomerLoyaltyRewardHistoryResponse
    {
        public List<ActivityRecord> ActivityRecords { get; set; } = new List<ActivityRecord>();

        public List<OrderRecord> OrderRecords { get; set; } = new List<OrderRecord>();

        public List<RewardRecord> RewardRecords { get; set; } = new List<RewardRecord>();
    }
}
