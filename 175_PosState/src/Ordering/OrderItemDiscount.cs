/*
 * Records how much of an order-level discount applies to one order item, linking the order, the
 * order discount, the discount and the item by id. The binary and XML forms extend the base Id and
 * Deleted fields, with zero as the XML default for each numeric value.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Foundation;

    public class OrderItemDiscount :
        ObjectBaseInt32
    {
        public OrderItemDiscount()
        {
        }

        /// <summary>
        /// Json.NET builds instances through this constructor, and Deleted keeps its default of
        /// false.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public OrderItemDiscount(int id, long orderId, int orderDiscountId, int discountId, int orderItemId, decimal amount)
        {
            Id = id;
            OrderId = orderId;
            OrderDiscountId = orderDiscountId;
            DiscountId = discountId;
            OrderItemId = orderItemId;
            Amount = amount;
        }
        public long OrderId { get; set; }

        public int OrderDiscountId { get; set; }

        public int DiscountId { get; set; }

        public int OrderItemId { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// Read and Write must keep the same order after the base fields: OrderId, OrderDiscountId,
        /// DiscountId, OrderItemId, Amount.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.OrderId = reader.ReadInt64();
            this.OrderDiscountId = reader.ReadInt32();
            this.DiscountId = reader.ReadInt32();
            this.OrderItemId = reader.ReadInt32();
            this.Amount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(this.OrderId);
            writer.WriteInt32(this.OrderDiscountId);
            writer.WriteInt32(this.DiscountId);
            writer.WriteInt32(this.OrderItemId);
            writer.WriteDecimal(this.Amount);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each element falls back to zero when absent, the same default passed to the writer
            // below.
            this.OrderId = reader.ReadInt64("OrderId", 0);
            this.OrderDiscountId = reader.ReadInt32("OrderDiscountId", 0);
            this.OrderItemId = reader.ReadInt32("OrderItemId", 0);
            this.Amount = reader.ReadDecimal("Amount", decimal.Zero);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", this.OrderId, 0);
            writer.WriteInt32("OrderDiscountId", this.OrderDiscountId, 0);
            writer.WriteInt32("OrderItemId", this.OrderItemId, 0);
            writer.WriteDecimal("Amount", this.Amount, decimal.Zero);
        }
    }
}
