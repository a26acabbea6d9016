/*
 * Request for one customer at one location that can be built only through the two-id constructor.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetCustomerLoyaltyRewardHistoryReportRequest
    {
        /// <summary>
        /// The parameter order is location first, then customer, so swapped Guid arguments compile
        /// without error.
        /// </summary>
        public GetCustomerLoyaltyRewardHistoryReportRequest(Guid locationId, Guid customerId)
        {
            CustomerId = customerId;
            LocationId = locationId;
        }
        
        public Guid CustomerId { get; set; }
        public Guid LocationId { get; set; }
    }
}
