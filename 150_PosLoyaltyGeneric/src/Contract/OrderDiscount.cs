namespace Pos.Loyalty.Generic.Contract
{
    public class OrderDiscount
    {
        public int Id { get; set; }
        public int DiscountId { get; set; }
        public string Name { get; set; }
        public decimal Amount { get; set; }
        /// <summary>The reward a loyalty discount was applied for, as the JSON stored on the discount.</summary>
        public string SerializedLoyaltyReward { get; set; }
        public bool IsLoyaltyDiscount { get; set; }
    }
}
