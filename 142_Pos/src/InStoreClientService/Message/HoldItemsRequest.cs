/*
 * Asks to hold some items of an order for a number of minutes. After the base request's fields it
 * writes the order id, the item id list as one object, and the minutes as one byte. Read takes
 * them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Holds items of an order for a number of minutes before they are sent.
    /// </summary>
    [XmlSerializeIgnore]
    public class HoldItemsRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public IdList OrderItemIds { get; private set; }

        /// <summary>
        /// Held as a byte, so the hold runs from 0 to 255 minutes.
        /// </summary>
        public byte Minutes { get; private set; }

        public HoldItemsRequest()
        {
        }

        [JsonConstructor]
        public HoldItemsRequest(long orderId, IdList orderItemIds, byte minutes)
        {
            OrderId = orderId;
            OrderItemIds = orderItemIds;
            Minutes = minutes;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObjectNull<IdList>();
            Minutes = reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(OrderItemIds);
            writer.WriteByte(Minutes);
        }
    }
}
