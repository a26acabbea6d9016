namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItemDonation (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItemDonation
    {
        public decimal Amount { get; set; }
        public int CharityId { get; set; }
        public int Id { get; set; }
        public int OrderDonationId { get; set; }
        public int OrderItemId { get; set; }
    }
}
