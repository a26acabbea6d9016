using System;
using Syrator;

namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// The order as the loyalty service sees it (OrderMapper builds it from the POS order).
    /// </summary>
    public class Order
    {
        public NameValuePairs AdditionalData { get; set; }
        public long Id { get; set; }
        public string IdEncoded { get; set; }
        public bool Closed { get; set; }
        public string CustomerAccountNumber { get; set; }
        public DateTime OpenTime { get; set; }
        public bool Reopened { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public bool IsEmpty { get; set; }
        public OrderDiscount[] Discounts { get; set; }
        public OrderItem[] Items { get; set; }
        public OrderPayment[] Payments { get; set; }
    }
}
