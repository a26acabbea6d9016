/*
 * Message that names a customer, a location and a long order id, plus the order total as a decimal
 * so that cents stay exact.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class DeleteLoyaltyActivityForOrderCommand
    {
        public Guid CustomerId { get; set; }

        public Guid LocationId { get; set; }

        public long OrderId { get; set; }

        public decimal OrderTotal { get; set; }
    }
}
