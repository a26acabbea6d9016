/*
 * Message with a location id and a long order id.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class RemoveLoyaltyActivityCommand
    {
        public Guid LocationId { get; set; }

        public long OrderId { get; set; }
    }
}
