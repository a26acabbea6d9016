/*
 * Serializable order models. An Order carries totals, flags, timestamps and owner fields, plus
 * child arrays for bumps, deposits, discounts, donations, events, gift cards, items, payments,
 * promotions and surcharges. Optional sections such as delivery detail, future-order detail and
 * party are nullable references, while each collection starts as an empty array or dictionary.
 * OrderDeliveryDetail nests a DeliveryAddress and a GeoCoordinate, and OrderDeposit nests an
 * OrderPayment. Business-date fields go through DateOnlyJsonConverter, and the other times stay
 * DateTimeOffset values. No type here checks totals, flags or ids against one another.
 */
using System.Text.Json.Serialization;
using Par.DalneTo.TerminalComponents;

namespace Par.DalneTo.Models.Version1;

/// <summary>
/// Every field except Id is a nullable string, so a partial address serializes with nulls rather
/// than failing.
/// </summary>
public class DeliveryAddress
{
    public string? Address1 { get; set; }
    public string? Address2 { get; set; }
    public string? City { get; set; }
    public string? Company { get; set; }
    public string? Country { get; set; }
    public int Id { get; set; }
    public string? Notes { get; set; }
    public string? PostalCode { get; set; }
    public string? State { get; set; }
    public string? Type { get; set; }
}

public class FutureOrderDetail
{
    public DateTimeOffset? CancelledTime { get; set; }
    /// <summary>
    /// CreatedBusinessDate uses the same date converter as the order's BusinessDate, while
    /// PickupTime and CancelledTime keep full offsets.
    /// </summary>
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateTime CreatedBusinessDate { get; set; }
    public string? CustomerEmail { get; set; }
    public string? CustomerPhone { get; set; }
    public bool ManualSend { get; set; }
    public DateTimeOffset PickupTime { get; set; }
    public bool SendReminderEmail { get; set; }
}

public class GeoCoordinate
{
    /// <summary>
    /// Plain doubles with no range checks, so any value is accepted, including a latitude outside
    /// ±90.
    /// </summary>
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}


public class Order
{
    public decimal Balance { get; set; }
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateTime BusinessDate { get; set; }
    /// <summary>
    /// ClosedByEmployeeId and CloseTime are nullable so an open order can leave them unset. Nothing
    /// ties them to IsClosed.
    /// </summary>
    public int? ClosedByEmployeeId { get; set; }
    public DateTimeOffset? CloseTime { get; set; }
    /// <summary>
    /// CoverCount is a decimal, so fractional values survive serialization.
    /// </summary>
    public decimal CoverCount { get; set; }
    public Guid? CustomerId { get; set; }
    public OrderDeliveryDetail? DeliveryDetail { get; set; }
    public int DestinationId { get; set; }
    public string? EmailAddress { get; set; }
    public DateTimeOffset? FirstSendTime { get; set; }
    public FutureOrderDetail? FutureOrderDetail { get; set; }
    public decimal GrossSales { get; set; }
    public bool HasTaxFreeItems { get; set; }
    /// <summary>
    /// Order ids are long, while the child records in this file use int ids.
    /// </summary>
    public long Id { get; set; }
    public bool IsClosed { get; set; }
    public bool IsCustomerAssigned { get; set; }
    public bool IsFutureOrder { get; set; }
    public bool IsRefund { get; set; }
    public bool IsSent { get; set; }
    public bool IsTaxExempt { get; set; }
    public bool IsTraining { get; set; }
    public int ItemCount { get; set; }
    public int LaneId { get; set; }
    public DateTimeOffset? LastSendTime { get; set; }
    public Guid LocationId { get; set; }
    public DateTimeOffset ModifiedTime { get; set; }
    public string? Name { get; set; }
    public int Number { get; set; }
    public DateTimeOffset OpenTime { get; set; }
    public decimal Overpayment { get; set; }
    /// <summary>
    /// OwnerEmployeeId is not nullable, so an order without an assigned owner carries 0.
    /// </summary>
    public int OwnerEmployeeId { get; set; }
    public Party? Party { get; set; }
    public int? RefundReasonId { get; set; }
    public decimal Rounding { get; set; }
    public int? SectionId { get; set; }
    public Guid ShiftId { get; set; }
    public string? Source { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public string? TaxExemptId { get; set; }
    public int TerminalId { get; set; }
    public int? TillNumber { get; set; }
    public decimal Total { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so callers can add keys without a null check. A deserializer
    /// can still replace it.
    /// </summary>
    public Dictionary<string, string> AdditionalData { get; set; } = new();
    public OrderBump[] Bumps { get; set; } = Array.Empty<OrderBump>();
    public OrderDeposit[] Deposits { get; set; } = Array.Empty<OrderDeposit>();

    public OrderDiscount[] Discounts { get; set; } = Array.Empty<OrderDiscount>();

    public OrderDonation[] Donations { get; set; } = Array.Empty<OrderDonation>();
    public OrderEvent[] Events { get; set; } = Array.Empty<OrderEvent>();
    public OrderGiftCardItem[] GiftCards { get; set; } = Array.Empty<OrderGiftCardItem>();
    public OrderItem[] Items { get; set; } = Array.Empty<OrderItem>();
    public int[] MarketingCampaignIds { get; set; } = Array.Empty<int>();

    public OrderPayment[] Payments { get; set; } = Array.Empty<OrderPayment>();
    public OrderPromotion[] Promotions { get; set; } = Array.Empty<OrderPromotion>();
    public OrderSurcharge[] Surcharges { get; set; } = Array.Empty<OrderSurcharge>();
}

public class OrderBump
{
    public DateTimeOffset BumpTime { get; set; }
    public int KitchenQueueId { get; set; }
    public int SendNumber { get; set; }
    public DateTimeOffset SendTime { get; set; }
}

public class OrderDeliveryDetail
{
    public DeliveryAddress? Address { get; set; }
    public GeoCoordinate? GeoCoordinate { get; set; }
    public string? PhoneNumber { get; set; }
}

public class OrderDeposit
{
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateTime AcceptedBusinessDate { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Raw token bytes, or null when no token is present.
    /// </summary>
    public byte[]? CreditCardToken { get; set; }
    public int EmployeeId { get; set; }
    public int Id { get; set; }
    public bool IsApplied { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsSurrendered { get; set; }
    public int? OriginalOrderDepositId { get; set; }
    /// <summary>
    /// Holds a whole OrderPayment rather than an id, so serializing a deposit also writes its
    /// payment.
    /// </summary>
    public OrderPayment? Payment { get; set; }
    public int TenderId { get; set; }
}

public class OrderDiscount
{
    public decimal Amount { get; set; }
    public int? ApproverEmployeeId { get; set; }
    public Guid? CustomerId { get; set; }
    public int DiscountId { get; set; }
    public int EmployeeId { get; set; }
    public string? ExternalLoyaltyAccount { get; set; }
    public int? ForEmployeeId { get; set; }
    public int Id { get; set; }
    public int? LoyaltyAwardId { get; set; }
    public string? Name { get; set; }
    public string? Source { get; set; }
}

public class OrderDonation
{
    public decimal Amount { get; set; }
    public int? ApproverEmployeeId { get; set; }
    public int CharityId { get; set; }
    public int EmployeeId { get; set; }
    public int Id { get; set; }
    public bool IsSystemApplied { get; set; }
    public string? Name { get; set; }
}

public class OrderEvent
{
    public DateTimeOffset Time { get; set; }
    public string? Type { get; set; }

    /// <summary>
    /// A public parameterless constructor lets System.Text.Json create the object and fill Type and
    /// Time through their setters. With both constructors public, the serializer uses this one.
    /// </summary>
    public OrderEvent()
    {
    }

    /// <summary>
    /// Sets both fields in one call when code builds an event directly.
    /// </summary>
    public OrderEvent(string type, DateTimeOffset time)
    {
        Type = type;
        Time = time;
    }
}

public class OrderGiftCardItem
{
    public string? AccountNumber { get; set; }
    public string? AuthorizationCode { get; set; }
    public string? Cvv { get; set; }
    public int? DayPartId { get; set; }
    public string? Description { get; set; }
    public int Id { get; set; }
    public int ItemId { get; set; }
    public DateTimeOffset? OrderTime { get; set; }
    /// <summary>
    /// Byte-sized and nullable, so it holds 0 to 255 or nothing.
    /// </summary>
    public byte? Person { get; set; }
    public decimal Price { get; set; }
    public string? ReferenceNumber { get; set; }
    public int RevenueCenterId { get; set; }
    public string? SecurityCode { get; set; }
    public Dictionary<string, string> AdditionalData { get; set; } = new();
    /// <summary>
    /// Each gift card line keeps its own promotion array, empty by default, separate from the
    /// order-level Promotions.
    /// </summary>
    public OrderItemPromotion[] Promotions { get; set; } = Array.Empty<OrderItemPromotion>();
}
