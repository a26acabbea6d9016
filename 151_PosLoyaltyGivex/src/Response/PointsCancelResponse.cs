/*
 * Result of a Givex points cancel; it adds nothing to the base response.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class PointsCancelResponse : GivexLoyaltyResponse
    {
    }
}
