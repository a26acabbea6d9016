/*
 * Property-only classes describe payments and the order-level promotion and surcharge records. An
 * OrderPayment holds card, check and tender fields and a list of OrderPaymentDetail entries, each
 * with an amount, a tip and a time. A surcharge carries its own list of tax entries. Every list
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace Par.Banzai.DalneTo.Contracts
{
    public class OrderPayment
    {
        public List<NameValuePair> AdditionalData { get; set; } = new List<NameValuePair>();
        public DateTime BusinessDate { get; set; }
        public string CardHolderName { get; set; }
        /// <summary>
        /// The masked card number.
        /// </summary>
        public string CardNumber { get; set; }
        /// <summary>
        /// Reads Unknown when unset, the enum's zero member.
        /// </summary>
        public OrderPaymentCardType CardType { get; set; }
        public string CheckNumber { get; set; }
        public List<OrderPaymentDetail> Details { get; set; } = new List<OrderPaymentDetail>();
        public int HouseAccountId { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Kept as a flag on the record; the record is not removed from the list.
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Reads Unknown when unset, the enum's zero member.
        /// </summary>
        public OrderPaymentSource Source { get; set; }
        public int TenderId { get; set; }
        /// <summary>
        /// The payment type's name.
        /// </summary>
        public string TenderName { get; set; }
        public bool WasCardPresent { get; set; }
    }

    public class OrderPaymentDetail
    {
        /// <summary>
        /// The adjustment type's name.
        /// </summary>
        public string AdjustmentType { get; set; }
        public decimal Amount { get; set; }
        public int EmployeeId { get; set; }
        public int Id { get; set; }
        public DateTime PaymentTime { get; set; }
        public decimal TipAmount { get; set; }
        /// <summary>
        /// The only nullable number in these contracts, so "no till" is null here rather than 0.
        /// </summary>
        public int? TipPaidOutTillNumber { get; set; }
    }

    public class OrderPromotion
    {
        public decimal Amount { get; set; }
        public int ApproverEmployeeId { get; set; }
        public Guid CustomerId { get; set; }
        public int EmployeeId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int PromotionId { get; set; }
    }

    public class OrderSurcharge
    {
        public decimal Amount { get; set; }
        public int ApproverEmployeeId { get; set; }
        public int EmployeeId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int SurchargeId { get; set; }
        /// <summary>
        /// Surcharge taxes use their own class, which has no IsInclusive flag, unlike OrderItemTax.
        /// </summary>
        public List<OrderSurchargeTax> Taxes { get; set; } = new List<OrderSurchargeTax>();
    }

    public class OrderSurchargeTax
    {
        public decimal Amount { get; set; }
        public int Id { get; set; }
        public int TaxId { get; set; }
    }
}
