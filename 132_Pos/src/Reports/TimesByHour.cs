/*
 * Stores timing results in three nested levels: an hour key maps to HourData, whose Queues map a
 * kitchen queue key to a time and an order count. The whole tree is serialized through
 * IReader/IWriter. Each dictionary writes its entry count and then key/value pairs, calling
 * WriteObject on each value so the next level serializes itself. Reads rebuild the same tree in
 * the same order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class TimesByHour : Dictionary<int, HourData>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; ++i)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<HourData>();
                // A repeated hour key makes Add throw, and a count of zero or less leaves the map
                // empty.
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // For example, hour 9 with queue 4 holding 00:03:00 and 12 orders is written as 1, 9,
            // and then HourData, which writes 1, 4, 00:03:00, 12.
            writer.WriteInt32(this.Count);
            foreach(var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class HourData : ISerialize
    {
        public KitchenQueueData Queues { get; set; }

        public HourData()
        {
            // Pre-filled so that queue data can be added without a null check; Read replaces it.
            this.Queues = new KitchenQueueData();
        }

        void ISerialize.Read(IReader reader)
        {
            this.Queues = reader.ReadObject<KitchenQueueData>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(this.Queues);
        }
    }

    [XmlSerializeIgnore]
    public class KitchenQueueData : Dictionary<int, KitchenHourData>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; ++i)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<KitchenHourData>();
                // Duplicate queue keys throw here, just as duplicate hours do at the outer level.
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach(var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class KitchenHourData : ISerialize
    {
        public TimeSpan Time { get; set; }
        public int OrderCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The TimeSpan is read before the count, the same order that Write uses.
            this.Time = reader.ReadTimeSpan();
            this.OrderCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteTimeSpan(this.Time);
            writer.WriteInt32(this.OrderCount);
        }
    }
}
