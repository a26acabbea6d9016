namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderPromotion (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderPromotion
    {
        public decimal Amount { get; set; }
        public string Code { get; set; }
        public long Id { get; set; }
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
        public int PromotionId { get; set; }
    }
}
