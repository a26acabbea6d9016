/*
 * Holds a kitchen performance by day part report as a map of integer keys to queue entries, and
 * moves it through the stream format. KitchenPerformanceByDayPartData writes the map after its
 * base ReportData fields. The map writes an entry count and then each key with its value object,
 * in the order Read expects.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class KitchenPerformanceByDayPartData : ReportData
    {
        public KitchenPerformanceByDayPartQueues Queues { get; set; }

        public KitchenPerformanceByDayPartData()
        {
            Queues = new KitchenPerformanceByDayPartQueues();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Replaces the Queues map with the one the reader produces, after the base fields have
            // been read.
            Queues = reader.ReadObject<KitchenPerformanceByDayPartQueues>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Queues);
        }
    }

    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartQueues : Dictionary<int, KitchenPerformanceByDayPartQueue>, ISerialize
    {
        public KitchenPerformanceByDayPartQueues()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // A zero count leaves the map empty.
            var count = reader.ReadInt32();
            for (var index = 0; index < count; ++index)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<KitchenPerformanceByDayPartQueue>();
                // Add throws on a repeated key, and existing entries in this instance are not
                // cleared first.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, KitchenPerformanceByDayPartQueue> pair in this)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                // The value is passed typed as ISerialize to WriteObject, after its key.
                writer.WriteObject((ISerialize)value);
            }
        }
    }
}
