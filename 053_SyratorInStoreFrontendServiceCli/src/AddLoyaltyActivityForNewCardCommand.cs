/*
 * Message with customer and location ids, an integer loyalty card id and a DateTimeOffset add time
 * that keeps its UTC offset.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class AddLoyaltyActivityForNewCardCommand
    {
        public DateTimeOffset AddTime { get; set; }
        
        public Guid CustomerId { get; set; }

        public int LoyaltyCardId { get; set; }

        public Guid LocationId { get; set; }
    }
}
