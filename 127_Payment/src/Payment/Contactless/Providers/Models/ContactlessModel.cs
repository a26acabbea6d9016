using System;
using System.Collections.Generic;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of Order (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessModel
    {
        public decimal Balance { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public DateTimeOffset CreatedTime { get; set; }
        public List<ContactlessOrderDiscount> Discounts { get; set; }
        public List<ContactlessOrderDonation> Donations { get; set; }
        public List<ContactlessOrderItem> Entries { get; set; }
        public long Id { get; set; }
        public bool IsClosed { get; set; }
        public bool IsTaxExempt { get; set; }
        public string Name { get; set; }
        public long Number { get; set; }
        public List<ContactlessOrderPayment> Payments { get; set; }
        public List<ContactlessOrderPromotion> Promotions { get; set; }
        public decimal SubTotal { get; set; }
        public List<ContactlessOrderSurcharge> Surcharges { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public Guid CustomerId { get; set; }
        public int DestinationId { get; set; }
        public bool IsSent { get; set; }
        public int LaneId { get; set; }
        public decimal Rounding { get; set; }
        public int SectionId { get; set; }
        public int DigitalServiceFeeSurchargeId { get; set; }
    }
}
