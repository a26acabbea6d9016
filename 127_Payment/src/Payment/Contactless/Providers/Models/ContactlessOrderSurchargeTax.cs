namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderSurchargeTax (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderSurchargeTax
    {
        public int Id { get; set; }
        public int TaxId { get; set; }
        public decimal Amount { get; set; }
    }
}
