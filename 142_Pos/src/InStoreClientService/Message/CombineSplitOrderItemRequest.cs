/*
 * Request message for a split order item. It holds an order id, the selected item ids, a byte
 * denominator and a short split item id, all written after the base fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Combines the selected parts of a split order item back into one.
    /// </summary>
    [XmlSerializeIgnore]
    public class CombineSplitOrderItemRequest : RequestBase
    {
        public long OrderId { get; private set; }

        /// <summary>
        /// Serialized with the ObjectNull pair, unlike the fixed-size fields around it.
        /// </summary>
        public IdList SelectedOrderItemIds { get; private set; }

        /// <summary>
        /// A byte, so it holds values from 0 to 255.
        /// </summary>
        public byte Denominator { get; private set; }

        public short SplitItemId { get; private set; }

        public CombineSplitOrderItemRequest()
        {
        }

        [JsonConstructor]
        public CombineSplitOrderItemRequest(long orderId, IdList orderItemIds, byte denominator, short splitItemId)
        {
            OrderId = orderId;
            SelectedOrderItemIds = orderItemIds;
            Denominator = denominator;
            SplitItemId = splitItemId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Field sizes differ (Int64, object, byte, Int16), so any change to order or type here
            // must also be made in Write.
            OrderId = reader.ReadInt64();
            SelectedOrderItemIds = reader.ReadObjectNull<IdList>();
            Denominator = reader.ReadByte();
            SplitItemId = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(SelectedOrderItemIds);
            writer.WriteByte(Denominator);
            writer.WriteInt16(SplitItemId);
        }
    }
}
