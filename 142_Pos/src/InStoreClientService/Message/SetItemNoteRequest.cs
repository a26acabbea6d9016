/*
 * Targets one item of one order with a new note text. Write puts the base fields, the Int64 order
 * id, the Int32 item id and the note string, and Read reads them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets the note of an order item.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetItemNoteRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int OrderItemId { get; private set; }

        public string Note { get; private set; }

        public SetItemNoteRequest()
        {
        }

        [JsonConstructor]
        public SetItemNoteRequest(long orderId, int orderItemId, string note)
        {
            OrderId = orderId;
            OrderItemId = orderItemId;
            Note = note;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
            // The note is the last field and uses the Null string read, matching WriteStringNull
            // in Write.
            Note = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
            writer.WriteStringNull(Note);
        }
    }
}
