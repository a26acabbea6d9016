/*
 * Carries per-key counts and amounts for one named destination in a daily business metric, and
 * moves them to and from the ISerialize stream. DailyMetricBusinessDestination writes its name and
 * then passes its Days map to DestinationCountAmounts. That map writes an entry count, followed by
 * each integer key and its DestinationCountAmount. Each Read consumes fields in exactly the order
 * the matching Write emits them, because the stream carries no field names.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricBusinessDestination : ISerialize
    {
        public string Name { get; set; }
        public DestinationCountAmounts Days { get; set; }

        /// <summary>
        /// Starts with an empty map, so a new instance has Days set before any entries exist.
        /// </summary>
        public DailyMetricBusinessDestination()
        {
            Days = new DestinationCountAmounts();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            // Replaces Days with the map the reader returns instead of filling the existing one.
            Days = reader.ReadObject<DestinationCountAmounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Days);
        }
    }

    [XmlSerializeIgnore]
    public class DestinationCountAmount : ISerialize
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Name, count, then amount; reordering here without changing Write shifts every later
            // value.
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
    public class DestinationCountAmounts : Dictionary<int, DestinationCountAmount>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // The count prefix written by Write drives the loop, so a stream with a zero count
            // gives an empty map.
            var count = reader.ReadInt32();
            for (var index = 0; index < count; ++index)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<DestinationCountAmount>();
                // Add throws if the stream repeats a key, and Read does not clear entries already
                // present in this instance.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Entries are written in the dictionary's enumeration order, and Read re-adds them in
            // that stream order.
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
