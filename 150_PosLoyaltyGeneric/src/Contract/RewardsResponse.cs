namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// The rewards the service accepted (Rewards) and those the order no longer qualifies for (Removed).
    /// </summary>
    public class RewardsResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public Reward[] Rewards { get; set; }
        public Reward[] Removed { get; set; }
    }
}
