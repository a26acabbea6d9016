/*
 * A single promotion amount applied to an order item, serialized as two ids and then the amount.
 * Read and Write share that fixed order, so a change to one must be made in the other.
 */
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemPromotion : ISerialize
    {
        public int OrderPromotionId { get; set; }
        public int OrderItemPromotionId { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            OrderPromotionId = reader.ReadInt32();
            OrderItemPromotionId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OrderPromotionId);
            writer.WriteInt32(OrderItemPromotionId);
            writer.WriteDecimal(Amount);
        }
    }
}
