/*
 * Reward name with the earned time as a DateTime but the redeemed time as a string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Reports
{
    using System;

    public class RewardRecord
    {
        public DateTime EarnedTime { get; set; }

        public string RedeemedTime { get; set; }

        public string RewardName { get; set; }
    }
}
