using System;
using System.Collections.Generic;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// What the contactless provider is given of OrderPayment (mapped by 126 ContactlessModelMapping).
    /// </summary>
    public class ContactlessOrderPayment
    {
        public Dictionary<string, string> AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public long Id { get; set; }
        public long TenderId { get; set; }
        public decimal TipAmount { get; set; }
    }
}
