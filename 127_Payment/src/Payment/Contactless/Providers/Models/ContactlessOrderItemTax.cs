namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItemTax (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItemTax
    {
        public int TaxId { get; set; }
        public int Id { get; set; }
        public decimal Amount { get; set; }
    }
}
