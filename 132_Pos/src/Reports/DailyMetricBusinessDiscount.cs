/*
 * Carries per-key discount counts and amounts under one name, with the same layout as the
 * destination metric. DailyMetricBusinessDiscount writes its name and then its Days map.
 * DiscountCountAmounts writes an entry count and then each integer key with its
 * DiscountCountAmount. DiscountCountAmount moves name, count and amount in one fixed order, which
 * Read and Write must keep identical.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricBusinessDiscount : ISerialize
    {
        public string Name { get; set; }
        public DiscountCountAmounts Days { get; set; }

        /// <summary>
        /// Days begins as an empty map, so callers can add entries without first creating one.
        /// </summary>
        public DailyMetricBusinessDiscount()
        {
            Days = new DiscountCountAmounts();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            // The map is rebuilt by the reader and assigned over the one created in the
            // constructor.
            Days = reader.ReadObject<DiscountCountAmounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Days);
        }
    }

    [XmlSerializeIgnore]
    public class DiscountCountAmount : ISerialize
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    [XmlSerializeIgnore]
    public class DiscountCountAmounts : Dictionary<int, DiscountCountAmount>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // A zero count reads no entries and leaves the map as it was.
            var count = reader.ReadInt32();
            for (var index = 0; index < count; ++index)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<DiscountCountAmount>();
                // A repeated key in the stream makes Add throw. Entries already in this instance
                // are kept, because nothing clears them first.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writing the count first lets Read know how many key and value pairs follow.
            writer.WriteInt32(Count);
            foreach (var entry in this)
            {
                var key = entry.Key;
                writer.WriteInt32(key);
                var value = entry.Value;
                writer.WriteObject(value);
            }
        }
    }
}
