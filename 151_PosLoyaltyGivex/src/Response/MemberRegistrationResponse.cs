/*
 * Result of a Givex member registration; it adds nothing to the base response.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class MemberRegistrationResponse : GivexLoyaltyResponse
    {
    }
}
