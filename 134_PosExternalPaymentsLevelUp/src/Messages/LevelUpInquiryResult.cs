namespace Pos.ExternalPayments.LevelUp.Messages
{
    /// <summary>
    /// What a proposed order tells the register: the reward discount and the proposal's uuid.
    /// </summary>
    public class LevelUpInquiryResult
    {
        public int DiscountId { get; set; }

        public decimal DiscountAmount { get; set; }

        public string Uuid { get; set; }
    }
}
