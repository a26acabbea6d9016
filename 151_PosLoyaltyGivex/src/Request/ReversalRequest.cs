namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Undoes a money request whose reply was lost; it carries that request's transaction id.
    /// </summary>
    public class ReversalRequest : GivexLoyaltyRequest
    {
        public ReversalRequest(string transactionId, string userId, string password, string givexNumber, decimal amount)
            : base(userId, password, givexNumber)
        {
            TransactionId = transactionId;
            Amount = amount;
        }

        public override string Method => "Reversal";

        public decimal Amount { get; }
    }
}
