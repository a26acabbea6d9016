using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetCustomerLoyaltyActivityRequest
    {
        /// <summary>
        /// Parameterless constructor, so the message can be built empty and filled through its
        /// setters.
        /// </summary>
        public GetCustomerLoyaltyActivityRequest()
        {
        }

        /// <summary>
        /// Argument order is location, customer, order, card, which differs from the property
        /// order, so callers must match it.
        /// </summary>
        public GetCustomerLoyaltyActivityRequest(Guid locationId, Guid customerId, long orderId, int loyaltyCardId)
        {
            LocationId = locationId;
            CustomerId = customerId;
            OrderId = orderId;
            LoyaltyCardId = loyaltyCardId;
        }
        
        /// <summary>Gets or sets the customer identity.</summary>
        public Guid CustomerId { get; set; }

        /// <summary>Gets or sets the Location id.</summary>
        public Guid LocationId { get; set; }

        public int LoyaltyCardId { get; set; }

        /// <summary>Order id for Order loyalty Activity history being requested.</summary>
        public long OrderId { get; set; }
    }
}
