namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItemDiscount (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItemDiscount
    {
        public decimal Amount { get; set; }
        public int Id { get; set; }
        public int OrderDiscountId { get; set; }
    }
}
