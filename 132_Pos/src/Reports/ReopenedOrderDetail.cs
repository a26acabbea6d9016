/*
 * A reopened-order record plus a dictionary of such records keyed by a long. Each record writes
 * nine fields in a fixed order, and its two SerializeNull names go through the StringNull calls.
 * The dictionary writes a count and then each key and record, and Read consumes them in the same
 * order.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class ReopenedOrderDetail : ISerialize
    {
        public long OrderId { get; set; }
        public DateTime ReopenTime { get; set; }

        [SerializeNull]
        public string LocationName { get; set; }

        public string ReopenedByEmployeeName { get; set; }

        [SerializeNull]
        public string CustomerName { get; set; }

        public decimal Change { get; set; }
        public bool CustomerAssigned { get; set; }
        public bool Voids { get; set; }
        public bool DiscountsOrPromos { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read must match Write field for field: Int64, DateTime, StringNull, String,
            // StringNull, decimal, then three bools.
            OrderId = reader.ReadInt64();
            ReopenTime = reader.ReadDateTime();
            LocationName = reader.ReadStringNull();
            ReopenedByEmployeeName = reader.ReadString();
            CustomerName = reader.ReadStringNull();
            Change = reader.ReadDecimal();
            // The three flags are stored in the order CustomerAssigned, Voids, DiscountsOrPromos.
            // Because all three are bools, swapping two lines on one side quietly exchanges their
            // values.
            CustomerAssigned = reader.ReadBoolean();
            Voids = reader.ReadBoolean();
            DiscountsOrPromos = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(OrderId);
            writer.WriteDateTime(ReopenTime);
            writer.WriteStringNull(LocationName);
            writer.WriteString(ReopenedByEmployeeName);
            writer.WriteStringNull(CustomerName);
            writer.WriteDecimal(Change);
            writer.WriteBoolean(CustomerAssigned);
            writer.WriteBoolean(Voids);
            writer.WriteBoolean(DiscountsOrPromos);
        }
    }

    public sealed class ReopenedOrderDetails : Dictionary<long, ReopenedOrderDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Entries are added to any already present. A key repeated in the stream, or one the
            // dictionary already holds, makes Add throw.
            for (var i = 0; i < count; i++)
            {
                // Keys are Int64 to match the long key type. The key is written separately from
                // the record, so this code does not tie it to the record's OrderId.
                var key = reader.ReadInt64();
                var value = reader.ReadObject<ReopenedOrderDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt64(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
