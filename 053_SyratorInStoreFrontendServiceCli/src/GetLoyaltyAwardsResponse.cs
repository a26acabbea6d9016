/*
 * Response that lists LoyaltyAward items in a list that starts empty rather than null, so no
 * awards reads as zero items.
 */
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.LoyaltyAwards;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetLoyaltyAwardsResponse
    {
        public List<LoyaltyAward> LoyaltyAwards { get; set; } = new List<LoyaltyAward>();
    }
}
