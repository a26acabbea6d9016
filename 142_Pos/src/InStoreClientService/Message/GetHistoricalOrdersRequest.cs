/*
 * Asks for a customer's past orders in a given sort, capped at MaxCount. After the base request's
 * fields it writes the Guid, then Sort and MaxCount as one byte each. Read takes them back in the
 * same order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Ordering;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for at most MaxCount of a customer's past orders, in the given sort.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetHistoricalOrdersRequest : RequestBase
    {
        public Guid CustomerId { get; private set; }

        public OrderSort Sort { get; private set; }

        /// <summary>
        /// Held as a byte, so the cap runs from 0 to 255.
        /// </summary>
        public byte MaxCount { get; private set; }

        public GetHistoricalOrdersRequest()
        {
        }

        [JsonConstructor]
        public GetHistoricalOrdersRequest(Guid customerId, OrderSort sort, byte maxCount)
        {
            CustomerId = customerId;
            Sort = sort;
            MaxCount = maxCount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CustomerId = reader.ReadGuid();
            // Sort crosses the wire as a byte, so enum values above 255 would not survive the cast
            // in Write.
            Sort = (OrderSort)reader.ReadByte();
            MaxCount = reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteByte((byte)Sort);
            writer.WriteByte(MaxCount);
        }
    }
}
