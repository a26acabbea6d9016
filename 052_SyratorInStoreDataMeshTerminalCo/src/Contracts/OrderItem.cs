/*
 * Data contract for one line of an order, carrying nested bumps, discounts, donations, modifiers,
 * promotions and taxes. It has no behavior, and each list stays null unless it is set.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An item or a gift card of an order.
	/// </summary>
	public class OrderItem
	{
		public int Id { get; set; }
		public string AuthCode { get; set; }
		public List<OrderItemBump> Bumps { get; set; }
		public int? CompositeComponentId { get; set; }
		public int? CompositeOrderItemId { get; set; }
		/// <summary>
		/// Denominator is a byte, so it holds 0 to 255.
		/// </summary>
		public byte Denominator { get; set; }
		public int DestinationId { get; set; }
		public List<OrderItemDiscount> Discounts { get; set; }
		public List<OrderItemDonation> Donations { get; set; }
		public GiftCard GiftCard { get; set; }
		public bool IsCleared { get; set; }
		public bool IsNonRevenueItem { get; set; }
		public bool IsTaxFree { get; set; }
		public bool IsVoided { get; set; }
		public int? MenuItemId { get; set; }
		public List<OrderItemModifier> Modifiers { get; set; }
		public string Note { get; set; }
		public DateTimeOffset OrderTime { get; set; }
		public List<OrderItemPromotion> Promotions { get; set; }
		/// <summary>
		/// Quantity is an integer, while Units is a decimal.
		/// </summary>
		public int Quantity { get; set; }
		public short? SplitItemId { get; set; }
		public string State { get; set; }
		public List<OrderItemTax> Taxes { get; set; }
		public decimal Units { get; set; }
		public OrderItemVoid Void { get; set; }
	}
}
