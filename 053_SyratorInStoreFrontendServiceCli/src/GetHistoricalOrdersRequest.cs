/*
 * Order-history query by customer and location; MaxCount and Sort are plain ints with no range
 * checks.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetHistoricalOrdersRequest
    {
        public Guid CustomerId { get; set; }
        public Guid LocationId { get; set; }
        public int MaxCount { get; set; }
        public int Sort { get; set; }
    }
}
