/*
 * One live member offer: the id used for redeeming and the promotion code.
 */
namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class Offer
    {
        public int MembersOfferId { get; set; }

        public int OfferCode { get; set; }
    }
}
