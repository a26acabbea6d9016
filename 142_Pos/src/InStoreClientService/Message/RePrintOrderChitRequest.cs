/*
 * Request to reprint the chit of one order, identified by a long id. After the base fields, Read
 * and Write move only OrderId, as an int64.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class RePrintOrderChitRequest : RequestBase
    {
        public long OrderId { get; set; }

        public RePrintOrderChitRequest()
        {
        }

        [JsonConstructor]
        public RePrintOrderChitRequest(long orderId)
        {
            OrderId = orderId;
        }

        /// <summary>
        /// base.Read runs first so the stream position matches what Write produced.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
        }
    }
}
