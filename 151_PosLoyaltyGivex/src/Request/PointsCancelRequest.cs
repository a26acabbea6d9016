/*
 * Carries the amount, units and points of the transaction being cancelled, together with the
 * reference number Givex returned for it. Unlike the issue, reduction and redemption requests, it
 * implements no reversible interface and carries no promo code or item lines.
 */
namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// Cancels an earlier points transaction by its Givex reference.
    /// </summary>
    public class PointsCancelRequest : GivexLoyaltyRequest
    {
        public PointsCancelRequest(string userId, string password, string givexNumber, decimal amount, decimal units,
            decimal points, string givexReferenceNumber)
            : base(userId, password, givexNumber)
        {
            Amount = amount;
            Units = units;
            Points = points;
            GivexReferenceNumber = givexReferenceNumber;
        }

        public override string Method => "PointsCancel";

        public decimal Amount { get; }

        public decimal Units { get; }

        public decimal Points { get; }

        public string GivexReferenceNumber { get; }
    }
}
