/*
 * Message that pairs customer and location ids with a LoyaltyActivity contract object; that
 * reference property stays null until it is assigned.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Loyalty;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class AddLoyaltyActivityCommand
    {
        public Guid CustomerId { get; set; }
        
        public Guid LocationId { get; set; }
        
        public LoyaltyActivity LoyaltyActivity { get; set; }
    }
}
