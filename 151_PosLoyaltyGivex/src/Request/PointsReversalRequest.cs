namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Undoes a points request whose reply was lost; it carries that request's transaction id,
    /// and the units and points beside the amount.
    /// </summary>
    public class PointsReversalRequest : ReversalRequest
    {
        public PointsReversalRequest(string transactionId, string userId, string password, string givexNumber,
            decimal amount, decimal units, decimal points)
            : base(transactionId, userId, password, givexNumber, amount)
        {
            Units = units;
            Points = points;
        }

        public override string Method => "PointsReversal";

        public decimal Units { get; }

        public decimal Points { get; }
    }
}
