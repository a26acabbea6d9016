/*
 * Adds the live offer list; Inquire treats a null list and an empty list as different outcomes.
 */
using System.Collections.Generic;

namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class MemberOffersInquiryResponse : RequestResponse
    {
        public System.Collections.Generic.List<Offer> Offers { get; set; }
    }
}
