namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderDonation (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderDonation
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public bool IsSystemApplied { get; set; }
        public int CharityId { get; set; }
        public string Name { get; set; }
    }
}
