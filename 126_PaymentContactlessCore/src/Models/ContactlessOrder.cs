/*
 * Holds an order as the contactless code sees it: totals, dates, entries, discounts, donations,
 * payments, promotions, surcharges and status flags. ContactlessValidator reads the flags,
 * Entries, Balance and Payments to decide whether the order may go to contactless payment.
 */
using System;
using System.Collections.Generic;

namespace Payment.Contactless.Core.Models
{
    public class ContactlessOrder
    {
        /// <summary>
        /// Must be above zero for ValidateContactlessPaymentOrder to pass; zero or a negative
        /// balance gives the zero-balance error.
        /// </summary>
        public decimal Balance { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public DateTimeOffset CreatedTime { get; set; }
        public List<OrderDiscount> Discounts { get; set; }
        public List<OrderDonation> Donations { get; set; }
        /// <summary>
        /// A null or empty list makes Validate fail with the empty-order error.
        /// </summary>
        public List<OrderItem> Entries { get; set; }
        public long Id { get; set; }
        public bool IsClosed { get; set; }
        public bool IsTaxExempt { get; set; }
        public string Name { get; set; }
        public long Number { get; set; }
        /// <summary>
        /// Searched by IsContactlessPaymentExist; a null list counts as having no contactless
        /// payment.
        /// </summary>
        public List<OrderPayment> Payments { get; set; }
        public List<OrderPromotion> Promotions { get; set; }
        public decimal SubTotal { get; set; }
        public List<OrderSurcharge> Surcharges { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public Guid CustomerId { get; set; }
        public int DestinationId { get; set; }
        public bool IsSent { get; set; }
        public int LaneId { get; set; }
        public decimal Rounding { get; set; }
        public int SectionId { get; set; }
        public string IdEncoded { get; set; }
        public ContactlessOrder FutureOrder { get; set; }
        /// <summary>
        /// Validate checks Refund, then IsFutureOrder, then IsNewOrder, so the first flag set picks
        /// the error message.
        /// </summary>
        public bool Refund { get; set; }
        public bool IsFutureOrder { get; set; }
        public bool IsNewOrder { get; set; }
        public int DigitalServiceFeeSurchargeId { get; set; }
    }
}
