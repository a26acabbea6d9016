namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderDiscount (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderDiscount
    {
        public decimal Amount { get; set; }
        public int DiscountId { get; set; }
        public int Id { get; set; }
        public int LoyaltyRewardId { get; set; }
        public string Name { get; set; }
    }
}
