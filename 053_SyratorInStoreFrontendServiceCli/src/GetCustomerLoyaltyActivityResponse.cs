/*
 * Response that wraps a single LoyaltyActivitySummary, which is null unless the sender sets it.
 */
using Syrator.InStoreFrontendService.Contracts.Loyalty;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetCustomerLoyaltyActivityResponse
    {
        public LoyaltyActivitySummary LoyaltyActivitySummary { get; set; }
    }
}
