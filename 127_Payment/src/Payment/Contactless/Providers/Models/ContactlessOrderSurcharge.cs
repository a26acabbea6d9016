using System.Collections.Generic;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderSurcharge (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderSurcharge
    {
        public int Id { get; set; }
        public int SurchargeId { get; set; }
        public string Name { get; set; }
        public bool IsSystemApplied { get; set; }
        public decimal Amount { get; set; }
        public List<ContactlessOrderSurchargeTax> Taxes { get; set; }
    }
}
