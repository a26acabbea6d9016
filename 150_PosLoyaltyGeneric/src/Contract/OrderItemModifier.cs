/*
 * A modifier on an order item; its own Modifiers array lets modifiers nest to any depth, each with
 * its price and tax.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class OrderItemModifier
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public string Description { get; set; }
        public int ParentItemId { get; set; }
        public decimal Price { get; set; }
        public decimal PriceWithModifiers { get; set; }
        public decimal TaxAmount { get; set; }
        public OrderItemModifier[] Modifiers { get; set; }
    }
}
