/*
 * Query message keyed by a customer id and a group id.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetCustomerActivityRequest
    {
        public Guid CustomerId { get; set; }
        public Guid GroupId { get; set; }
    }
}
