/*
 * Property-only classes describe one order line and what hangs off it. OrderItem carries the
 * line's price, quantity, state and kind, with lists of discount, donation, promotion and tax
 * entries. Each entry has its own Id and Amount, plus an OrderDiscountId, OrderDonationId or
 * OrderPromotionId field. Modifiers form a tree, because each OrderItemModifier holds its own
 * Modifiers list, and nothing limits the depth. All lists start empty, and Void starts null.
 */
using System;
using System.Collections.Generic;

namespace Par.Banzai.DalneTo.Contracts
{
    public class OrderItem
    {
        public List<NameValuePair> AdditionalData { get; set; } = new List<NameValuePair>();
        public int CompositeComponentId { get; set; }
        public int CompositeOrderItemId { get; set; }
        public int DayPartId { get; set; }
        /// <summary>
        /// A byte, so it holds values from 0 to 255; the same holds for Person.
        /// </summary>
        public byte Denominator { get; set; }
        public string Description { get; set; }
        public int DestinationId { get; set; }
        public List<OrderItemDiscount> Discounts { get; set; } = new List<OrderItemDiscount>();
        public List<OrderItemDonation> Donations { get; set; } = new List<OrderItemDonation>();
        public int Id { get; set; }
        public bool IsCleared { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsNonRevenueItem { get; set; }
        public bool IsTaxFree { get; set; }
        public bool IsVoided { get; set; }
        public int ItemId { get; set; }
        public int MenuItemId { get; set; }
        public List<OrderItemModifier> Modifiers { get; set; } = new List<OrderItemModifier>();
        public string Note { get; set; }
        public DateTime OrderTime { get; set; }
        public byte Person { get; set; }
        public decimal Price { get; set; }
        public List<OrderItemPromotion> Promotions { get; set; } = new List<OrderItemPromotion>();
        /// <summary>
        /// Quantity is a whole-number int, while Units is a decimal and can be fractional.
        /// </summary>
        public int Quantity { get; set; }
        public int RevenueCenterId { get; set; }
        /// <summary>
        /// A short, limited to -32768 through 32767.
        /// </summary>
        public short SplitItemId { get; set; }
        /// <summary>
        /// Reads Entered when unset, the first member of OrderItemState.
        /// </summary>
        public OrderItemState State { get; set; }
        public List<OrderItemTax> Taxes { get; set; } = new List<OrderItemTax>();
        /// <summary>
        /// Reads OrderItem when unset, the zero member of OrderItemType.
        /// </summary>
        public OrderItemType Type { get; set; }
        public decimal Units { get; set; }
        /// <summary>
        /// Null unless a void record is assigned. IsVoided is a separate flag.
        /// </summary>
        public OrderItemVoid Void { get; set; }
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
        public string Description { get; set; }
        public int Id { get; set; }
        public bool IsExceptionModifier { get; set; }
        public bool IsTaxFree { get; set; }
        public int ItemId { get; set; }
        public int ModifierCodeId { get; set; }
        public int ModifierGroupId { get; set; }
        /// <summary>
        /// Each modifier can carry child modifiers, and every level starts with an empty list.
        /// </summary>
        public List<OrderItemModifier> Modifiers { get; set; } = new List<OrderItemModifier>();
        public int ParentItemId { get; set; }
        public decimal Price { get; set; }
        public List<OrderItemPromotion> Promotions { get; set; } = new List<OrderItemPromotion>();
        public List<OrderItemTax> Taxes { get; set; } = new List<OrderItemTax>();
        /// <summary>
        /// Uses the same OrderItemType as OrderItem and also defaults to its zero member,
        /// OrderItem.
        /// </summary>
        public OrderItemType Type { get; set; }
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
        /// <summary>
        /// A flag on each tax entry, stored next to the Amount it qualifies.
        /// </summary>
        public bool IsInclusive { get; set; }
        public int TaxId { get; set; }
    }

    public class OrderItemVoid
    {
        public int ApproverEmployeeId { get; set; }
        public int EmployeeId { get; set; }
        public int VoidReasonId { get; set; }
        public DateTime VoidTime { get; set; }
    }
}
