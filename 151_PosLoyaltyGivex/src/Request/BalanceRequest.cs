/*
 * Builds a Givex balance request that carries the card's security code on top of the base
 * credentials and card number.
 */
namespace Pos.Loyalty.Givex.Request
{
    public class BalanceRequest : GivexLoyaltyRequest
    {
        public BalanceRequest(string userId, string password, string givexNumber, string securityCode)
            : base(userId, password, givexNumber)
        {
            SecurityCode = securityCode;
        }

        public override string Method => "Balance";

        public string SecurityCode { get; }
    }
}
