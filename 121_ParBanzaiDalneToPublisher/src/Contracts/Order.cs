/*
 * Property-only classes describe an order as the feed carries it. Order holds totals, times, flags
 * and ids, plus lists of deposits, discounts, donations, items, payments, promotions and
 * surcharges. The smaller classes here are the address, coordinate, future-order, deposit,
 * discount and donation records that Order refers to. Every list starts empty, so a new Order has
 * no null collections unless a caller assigns one. Delivery and FutureOrder start null. Nothing
 * validates any value.
 */
using System;
using System.Collections.Generic;

namespace Par.Banzai.DalneTo.Contracts
{
    /// <summary>
    /// An order as the order data feed stores it: the register's order with its entries,
    /// payments and adjustments. Id is the order's Guid; ExternalId is its number on the register.
    /// </summary>
    public class Order
    {
        /// <summary>
        /// This is a list of pairs rather than a dictionary, so duplicate names are kept, in the
        /// order they were added.
        /// </summary>
        public List<NameValuePair> AdditionalData { get; set; } = new List<NameValuePair>();
        public decimal Balance { get; set; }
        public int ClosedByEmployeeId { get; set; }
        /// <summary>
        /// Being a non-nullable DateTime, an unset CloseTime reads as DateTime.MinValue; the same
        /// applies to FirstSendTime, LastSendTime, ModifiedTime and OpenTime.
        /// </summary>
        public DateTime CloseTime { get; set; }
        /// <summary>
        /// A decimal, so a fractional cover count can be represented.
        /// </summary>
        public decimal CoverCount { get; set; }
        /// <summary>
        /// Guid.Empty when unset. IsCustomerAssigned is set independently and is not derived from
        /// this value.
        /// </summary>
        public Guid CustomerId { get; set; }
        /// <summary>
        /// Null unless a caller sets it.
        /// </summary>
        public OrderDeliveryDetail Delivery { get; set; }
        public List<OrderDeposit> Deposits { get; set; } = new List<OrderDeposit>();
        public int DestinationId { get; set; }
        public List<OrderDiscount> Discounts { get; set; } = new List<OrderDiscount>();
        public List<OrderDonation> Donations { get; set; } = new List<OrderDonation>();
        public long ExternalId { get; set; }
        public DateTime FirstSendTime { get; set; }
        /// <summary>
        /// Null unless a caller sets it. IsFutureOrder is a separate flag, and nothing ties it to
        /// this property.
        /// </summary>
        public FutureOrderDetail FutureOrder { get; set; }
        public decimal GrossSales { get; set; }
        public bool HasTaxFreeItems { get; set; }
        public Guid Id { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCustomerAssigned { get; set; }
        public bool IsFutureOrder { get; set; }
        public bool IsRefund { get; set; }
        public bool IsSent { get; set; }
        public bool IsTaxExempt { get; set; }
        public bool IsTraining { get; set; }
        public List<OrderItem> Items { get; set; } = new List<OrderItem>();
        public int LaneId { get; set; }
        public DateTime LastSendTime { get; set; }
        public List<int> MarketingCampaignIds { get; set; } = new List<int>();
        public DateTime ModifiedTime { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public DateTime OpenTime { get; set; }
        public decimal Overpayment { get; set; }
        public int OwnerEmployeeId { get; set; }
        /// <summary>
        /// A long, while most other ids here are int.
        /// </summary>
        public long PartyId { get; set; }
        public List<OrderPayment> Payments { get; set; } = new List<OrderPayment>();
        public List<OrderPromotion> Promotions { get; set; } = new List<OrderPromotion>();
        /// <summary>
        /// An int that reads 0 when unset; no null value is possible.
        /// </summary>
        public int RefundReasonId { get; set; }
        public decimal Rounding { get; set; }
        public int SectionId { get; set; }
        public Guid ShiftId { get; set; }
        public string Source { get; set; }
        public decimal Subtotal { get; set; }
        public List<OrderSurcharge> Surcharges { get; set; } = new List<OrderSurcharge>();
        public decimal Tax { get; set; }
        public string TaxExemptId { get; set; }
        public int TerminalId { get; set; }
        public int TillNumber { get; set; }
        public decimal Total { get; set; }
    }

    public class NameValuePair
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class OrderDeliveryDetail
    {
        /// <summary>
        /// Null unless set; Address and GeoCoordinate are set independently of each other.
        /// </summary>
        public CustomerAddress Address { get; set; }
        public GeoCoordinate GeoCoordinate { get; set; }
    }

    public class CustomerAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Company { get; set; }
        public string Country { get; set; }
        public int Id { get; set; }
        public string Notes { get; set; }
        public string PostalCode { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Reads Unknown when unset, because Unknown is the enum's zero member.
        /// </summary>
        public CustomerAddressType Type { get; set; }
    }

    public class GeoCoordinate
    {
        public int Id { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class FutureOrderDetail
    {
        /// <summary>
        /// Non-nullable, so a future order that was never cancelled holds DateTime.MinValue unless
        /// a value is set.
        /// </summary>
        public DateTime CancelledTime { get; set; }
        public DateTime CreatedBusinessDate { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerPhone { get; set; }
        public DateTime PickupTime { get; set; }
        public bool SendReminderEmail { get; set; }
    }

    public class OrderDeposit
    {
        public decimal Amount { get; set; }
        public DateTime BusinessDateAccepted { get; set; }
        public int EmployeeId { get; set; }
        public int Id { get; set; }
        public int OriginalOrderDepositId { get; set; }
        /// <summary>
        /// A nested full payment record, with its own details and additional data.
        /// </summary>
        public OrderPayment Payment { get; set; }
        /// <summary>
        /// The deposit state's name.
        /// </summary>
        public string State { get; set; }
        public int TenderId { get; set; }
    }

    public class OrderDiscount
    {
        public decimal Amount { get; set; }
        public int ApproverEmployeeId { get; set; }
        public Guid CustomerId { get; set; }
        public int DiscountId { get; set; }
        public int EmployeeId { get; set; }
        public string ExternalLoyaltyAccount { get; set; }
        public int ForEmployeeId { get; set; }
        public int Id { get; set; }
        public int LoyaltyAwardId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Reads StandAlone when unset, because it is the enum's zero member.
        /// </summary>
        public OrderDiscountSource Source { get; set; }
    }

    public class OrderDonation
    {
        public decimal Amount { get; set; }
        public int ApproverEmployeeId { get; set; }
        public int CharityId { get; set; }
        public int EmployeeId { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// A flag stored as given; nothing in these classes computes it.
        /// </summary>
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
    }
}
