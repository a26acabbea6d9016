/*
 * Redeem reply; the outcome is read from the inherited status strings.
 */
namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class RedeemResponse : RequestResponse
    {
    }
}
