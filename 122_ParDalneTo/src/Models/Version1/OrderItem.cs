/*
 * The version-1 model of an order item and its parts. Optional ids, times and text are nullable,
 * so a missing value is null rather than 0 or MinValue. Child collections are arrays that start
 * empty, and extra data is a string dictionary. Bumps record the item's sends to kitchen queues.
 * Modifiers nest to any depth through their own Modifiers arrays.
 */
namespace Par.DalneTo.Models.Version1;

public class OrderItem
{
    /// <summary>
    /// The nullable ids here read null, not 0, when absent.
    /// </summary>
    public int? CompositeComponentId { get; set; }
    public int? CompositeOrderItemId { get; set; }
    public int? DayPartId { get; set; }
    public byte Denominator { get; set; }
    public string? Description { get; set; }
    public int DestinationId { get; set; }
    public int Id { get; set; }
    public bool IsCleared { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsNonRevenueItem { get; set; }
    public bool IsTaxFree { get; set; }
    public bool IsVoided { get; set; }
    public int ItemId { get; set; }
    public int? MenuItemId { get; set; }
    public string? Note { get; set; }
    /// <summary>
    /// A DateTimeOffset keeps the UTC offset with the time, and null means no time was recorded.
    /// </summary>
    public DateTimeOffset? OrderTime { get; set; }
    public byte? Person { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public int RevenueCenterId { get; set; }
    public short? SplitItemId { get; set; }
    public decimal Units { get; set; }
    /// <summary>
    /// Null while the item stands; set once the item is voided.
    /// </summary>
    public OrderItemVoid? Void { get; set; }
    /// <summary>
    /// A dictionary, so each name appears at most once; setting an existing key replaces its value.
    /// </summary>
    public Dictionary<string, string> AdditionalData { get; set; } = new();
    /// <summary>
    /// One entry per bump. Each entry carries SendNumber and KitchenQueueId, and the array is empty
    /// for an item that was never bumped.
    /// </summary>
    public OrderItemBump[] Bumps { get; set; } = Array.Empty<OrderItemBump>();
    public OrderItemDiscount[] Discounts { get; set; } = Array.Empty<OrderItemDiscount>();
    public OrderItemDonation[] Donations { get; set; } = Array.Empty<OrderItemDonation>();
    public OrderItemModifier[] Modifiers { get; set; } = Array.Empty<OrderItemModifier>();
    public OrderItemPromotion[] Promotions { get; set; } = Array.Empty<OrderItemPromotion>();
    public OrderItemTax[] Taxes { get; set; } = Array.Empty<OrderItemTax>();
}

public class OrderItemBump
{
    /// <summary>
    /// BumpTime is always present, while FireTime and SendTime can be null.
    /// </summary>
    public DateTimeOffset BumpTime { get; set; }
    public DateTimeOffset? FireTime { get; set; }
    public int KitchenQueueId { get; set; }
    public int OrderItemId { get; set; }
    public int SendNumber { get; set; }
    public DateTimeOffset? SendTime { get; set; }
}

public class OrderItemDiscount
{
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public int OrderDiscountId { get; set; }
}

public class OrderItemDonation
{
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public int OrderDonationId { get; set; }
}

public class OrderItemModifier
{
    public string? Description { get; set; }
    public int Id { get; set; }
    public bool IsExceptionModifier { get; set; }
    /// <summary>
    /// Modifiers carry IsNonRevenueItem here, alongside the flag on the item itself.
    /// </summary>
    public bool IsNonRevenueItem { get; set; }
    public bool IsTaxFree { get; set; }
    public int ItemId { get; set; }
    public int ModifierCodeId { get; set; }
    public int ModifierGroupId { get; set; }
    public int ParentItemId { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// Child modifiers, with the same shape at every level.
    /// </summary>
    public OrderItemModifier[] Modifiers { get; set; } = Array.Empty<OrderItemModifier>();
    public OrderItemPromotion[] Promotions { get; set; } = Array.Empty<OrderItemPromotion>();
    public OrderItemTax[] Taxes { get; set; } = Array.Empty<OrderItemTax>();
}

public class OrderItemPromotion
{
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public int OrderPromotionId { get; set; }
}

public class OrderItemTax
{
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public bool IsInclusive { get; set; }
    public int TaxId { get; set; }
}

public class OrderItemVoid
{
    /// <summary>
    /// Nullable, while EmployeeId is not, so a void can exist without an approver.
    /// </summary>
    public int? ApproverEmployeeId { get; set; }
    public int EmployeeId { get; set; }
    public int VoidReasonId { get; set; }
    public DateTimeOffset VoidTime { get; set; }
}
