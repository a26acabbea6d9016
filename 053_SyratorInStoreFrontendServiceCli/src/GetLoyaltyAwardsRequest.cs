/*
 * Award query for a customer at a location, with a flag that defaults to false.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetLoyaltyAwardsRequest
    {
        public Guid CustomerId { get; set; }
        public bool IncludeRedeemedRewards { get; set; }
        public Guid LocationId { get; set; }
    }
}
