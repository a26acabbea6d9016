/*
 * Builds a Givex member registration request that needs only the base credentials and card number
 * and adds no fields.
 */
namespace Pos.Loyalty.Givex.Request
{
    public class MemberRegistrationRequest : GivexLoyaltyRequest
    {
        public MemberRegistrationRequest(string userId, string password, string givexNumber)
            : base(userId, password, givexNumber)
        {
        }

        public override string Method => "MemberRegistration";
    }
}
