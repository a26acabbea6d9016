/*
 * Query message whose only filter is a location id.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetFutureDateOrdersRequest
    {
        public Guid LocationId { get; set; }
    }
}
