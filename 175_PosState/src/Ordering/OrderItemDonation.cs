/*
 * Records the share of an order-level donation assigned to one order item, linking order, order
 * donation, charity and item by id, and serializes these after the base Id and Deleted fields in
 * the binary form.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Foundation;

    public class OrderItemDonation : ObjectBaseInt32
    {
        public OrderItemDonation()
        {
        }

        /// <summary>
        /// The first argument becomes the base Id.
        /// </summary>
        public OrderItemDonation(int nOrderItemDonationId, long orderId, int orderDonationId, int charityId, int orderItemId, decimal amount)
        {
            Id = nOrderItemDonationId;
            OrderId = orderId;
            OrderDonationId = orderDonationId;
            CharityId = charityId;
            OrderItemId = orderItemId;
            Amount = amount;
        }
        public long OrderId { get; set; }

        public int OrderDonationId { get; set; }

        public int CharityId { get; set; }

        public int OrderItemId { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// Field order here must match Write exactly: OrderId, OrderDonationId, CharityId,
        /// OrderItemId, Amount.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            OrderId = reader.ReadInt64();
            OrderDonationId = reader.ReadInt32();
            CharityId = reader.ReadInt32();
            OrderItemId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
      
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderDonationId);
            writer.WriteInt32(CharityId);
            writer.WriteInt32(OrderItemId);
            writer.WriteDecimal(Amount);
        }
    }
}
