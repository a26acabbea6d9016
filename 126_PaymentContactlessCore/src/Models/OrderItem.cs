/*
 * Describes one entry of a ContactlessOrder, with its own discounts, donations, modifiers, taxes
 * and promotions. ComboItems holds further OrderItem objects, so an order's entries form a tree
 * that must be walked recursively.
 */
using System.Collections.Generic;

namespace Payment.Contactless.Core.Models
{
    public class OrderItem
    {
        /// <summary>
        /// Same type as the parent, so combo components may have combo items of their own.
        /// </summary>
        public List<OrderItem> ComboItems { get; set; }
        public int ComponentId { get; set; }
        public int CompositeOrderItemId { get; set; }
        public int Denominator { get; set; }
        public int DestinationId { get; set; }
        public List<OrderItemDiscount> Discounts { get; set; }
        public List<OrderItemDonation> Donations { get; set; }
        /// <summary>
        /// Each modifier can nest further modifiers; see OrderItemModifier.
        /// </summary>
        public List<OrderItemModifier> Modifiers { get; set; }
        public string Note { get; set; }
        public int Seat { get; set; }
        public int SplitItemId { get; set; }
        public List<OrderItemTax> Taxes { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public int ItemId { get; set; }
        public decimal Price { get; set; }
        public List<OrderItemPromotion> Promotions { get; set; }

    }
}
