/*
 * Data holders describing a loyalty account, with its points, customer and offers, and the offers
 * themselves. They have no behavior.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.SessionM
{
    public class SessionMLoyaltyAccountViewModel
    {
        public string GiftCardNumber;
        public decimal PointBalance { get; set; }
        public string CustomerName { get; set; }
        public long CustomerId { get; set; }
        public List<SessionMOfferViewModel> Offers { get; set; }
    }

    public class SessionMOfferViewModel
    {
        public string Description { get; set; }
        public string OfferReferenceId { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// A settable flag on each offer, so a selection can be recorded per offer.
        /// </summary>
        public bool IsSelected { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
