/*
 * Builds a Givex merchandise credit request for a card and a decimal amount, exposed as an
 * IAmountReversibleRequest like the cash-back redemption.
 */
namespace Pos.Loyalty.Givex.Request
{
    public class MerchandiseCreditRequest : GivexLoyaltyRequest, IAmountReversibleRequest
    {
        public MerchandiseCreditRequest(string userId, string password, string givexNumber, decimal amount)
            : base(userId, password, givexNumber)
        {
            Amount = amount;
        }

        public override string Method => "MerchandiseCredit";

        public decimal Amount { get; }
    }
}
