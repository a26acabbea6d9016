using System.Collections.Generic;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItemModifier (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItemModifier
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int ItemId { get; set; }
        public int ModifierCodeId { get; set; }
        public int ModifierGroupId { get; set; }
        public decimal Price { get; set; }
        public List<ContactlessOrderItemTax> Taxes { get; set; }
    }
}
