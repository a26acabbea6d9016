/*
 * Names an order to send and flags whether the end of day set the send off. The base fields come
 * first, then an Int64 order id and a Boolean; Read and Write keep this order so that both sides
 * of the stream line up.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends an order, noting whether the end of day triggered it.
    /// </summary>
    [XmlSerializeIgnore]
    public class SendOrderRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public bool EndOfDayTriggered { get; private set; }

        public SendOrderRequest()
        {
        }

        [JsonConstructor]
        public SendOrderRequest(long orderId, bool endOfDayTriggered)
        {
            OrderId = orderId;
            EndOfDayTriggered = endOfDayTriggered;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            EndOfDayTriggered = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteBoolean(EndOfDayTriggered);
        }
    }
}
