/*
 * Builds a Givex cash-back redemption request for one card and a decimal amount, and exposes that
 * amount through IAmountReversibleRequest.
 */
namespace Pos.Loyalty.Givex.Request
{
    public class CashBackRedemptionRequest : GivexLoyaltyRequest, IAmountReversibleRequest
    {
        public CashBackRedemptionRequest(string userId, string password, string givexNumber, decimal amount)
            : base(userId, password, givexNumber)
        {
            Amount = amount;
        }

        public override string Method => "CashBackRedemption";

        public decimal Amount { get; }
    }
}
