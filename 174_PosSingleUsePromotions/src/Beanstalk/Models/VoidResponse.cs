/*
 * Void reply; its success, warning and error strings decide the outcome.
 */
namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class VoidResponse : RequestResponse
    {
    }
}
