namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// Redeems (Orders/{id}/Rewards) or voids (Orders/{id}/Void) the member's rewards on the order,
    /// or asks which of them still hold (Orders/{id}/Validate).
    /// </summary>
    public class RewardsRequest
    {
        public string MemberId { get; set; }
        public Order Order { get; set; }
        public Reward[] Rewards { get; set; }
    }
}
