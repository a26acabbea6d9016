/*
 * One order line as sent to the loyalty service, with its price, quantity and tax, and its
 * modifiers carried as a nested array.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class OrderItem
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public string Description { get; set; }
        public ItemCategory Category { get; set; }
        public int ParentEntryId { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        public decimal TaxAmount { get; set; }
        public OrderItemModifier[] Modifiers { get; set; }
    }
}
