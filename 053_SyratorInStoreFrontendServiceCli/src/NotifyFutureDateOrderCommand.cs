/*
 * Message that names a location, an order id, a correlation string and a queue name, all settable
 * with no validation.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class NotifyFutureDateOrderCommand
    {
        public Guid LocationId { get; set; }
        public string CorrelationId { get; set; }
        public string QueueName { get; set; }
        public long OrderId { get; set; }
    }
}
