namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItemPromotion (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItemPromotion
    {
        public decimal Amount { get; set; }
        public long Id { get; set; }
        public int OrderPromotionId { get; set; }
    }
}
