/*
 * Describes a modifier on an order item, with its price and taxes. Its Modifiers list has the same
 * type, so modifiers can nest.
 */
using System.Collections.Generic;

namespace Payment.Contactless.Core.Models
{
    public class OrderItemModifier
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int ItemId { get; set; }
        public int ModifierCodeId { get; set; }
        public int ModifierGroupId { get; set; }
        public decimal Price { get; set; }
        public List<OrderItemModifier> Modifiers { get; set; }
        public List<OrderItemTax> Taxes { get; set; }
    }
}
