/*
 * Message with a location, an order id, a FutureDateOrderStatus and a DateTimeOffset timestamp;
 * unlike UpdateFutureDateOrderCommand it has no order XML.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateFutureDateOrderStatusCommand
    {
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public FutureDateOrderStatus FutureDateOrderStatus { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
