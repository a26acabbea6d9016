/*
 * Coupon inquiry reply that adds the promotion code; any custom message marks the coupon as used.
 */
namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class SerializedCouponsInquiryResponse : RequestResponse
    {
        public int OfferCode { get; set; }
    }
}
