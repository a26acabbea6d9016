namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// The member found (Id is their account number, MemberDetail what the order shows of them) and
    /// the rewards they can redeem on the order.
    /// </summary>
    public class LookupResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string MemberDetail { get; set; }
        public decimal PointsBalance { get; set; }
        public Reward[] Rewards { get; set; }
    }
}
