/*
 * A list of historical orders that serializes as a count followed by each order as an object. The
 * second constructor copies any existing sequence, such as a filtered query, into a new list.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalOrders : List<HistoricalOrder>, ISerialize
    {
        public HistoricalOrders()
        {
        }

        public HistoricalOrders(IEnumerable<HistoricalOrder> collection) : base(collection)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // The capacity is preset from the stored count, and orders are appended in stored
            // order.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var value = reader.ReadObject<HistoricalOrder>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            for (int i = 0; i < Count; ++i)
            {
                writer.WriteObject(this[i]);
            }
        }
    }
}
