using System.Collections.Generic;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderItem (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderItem
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public List<ContactlessOrderItemDiscount> Discounts { get; set; }
        public List<ContactlessOrderItemDonation> Donations { get; set; }
        public int ItemId { get; set; }
        public string Note { get; set; }
        public decimal Price { get; set; }
        public int CompositeOrderItemId { get; set; }
        public int ComponentId { get; set; }
        public int Denominator { get; set; }
        public int DestinationId { get; set; }
        public List<ContactlessOrderItemPromotion> Promotions { get; set; }
        public int SplitItemId { get; set; }
        public List<ContactlessOrderItemTax> Taxes { get; set; }
        public List<ContactlessOrderItemModifier> Modifiers { get; set; }
    }
}
