/*
 * Carries kitchen bump-time report results as a two-level map, from kitchen queue id to day-part
 * id to a time and an order count, and moves that map through the IReader/IWriter serialization
 * scheme. KitchenBumpTimeData writes the base report fields first and then hands the outer
 * dictionary to WriteObject. Each nested type serializes itself through its explicit ISerialize
 * methods, and reading walks the same path. Both dictionary types write a count and then key/value
 * pairs. Every Read must take its fields in exactly the order its Write emits them, or every later
 * value is misread.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class KitchenBumpTimeData : ReportData
    {
        public BumpTimesByKitchenQueueDayParts Queues { get; set; }

        public KitchenBumpTimeData()
        {
            // Starts with an empty map so a newly built report can be filled without a null check;
            // Read replaces this instance outright.
            Queues = new BumpTimesByKitchenQueueDayParts();
        }

        protected override void Read(IReader reader)
        {
            // Base fields come first on both sides; reordering this against the next line in only
            // Read or only Write would shift every value that follows in the stream.
            base.Read(reader);
            Queues = reader.ReadObject<BumpTimesByKitchenQueueDayParts>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Queues);
        }
    }

    [XmlSerializeIgnore]
    public class BumpTimesByKitchenQueueDayPart : ISerialize
    {
        public int KitchenQueueId { get; set; }
        public BumpTimesByKitchenQueueDayPartDayParts DayParts { get; set; }

        public BumpTimesByKitchenQueueDayPart()
        {
            // Pre-created for the same reason as Queues, and likewise overwritten by Read.
            this.DayParts = new BumpTimesByKitchenQueueDayPartDayParts();
        }

        /// <summary>
        /// Explicit implementation, so it can only be called through an ISerialize reference, not
        /// on the class directly.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The queue id is read before the nested map, matching the order in Write below.
            this.KitchenQueueId = reader.ReadInt32();
            this.DayParts = reader.ReadObject<BumpTimesByKitchenQueueDayPartDayParts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.KitchenQueueId);
            writer.WriteObject(this.DayParts);
        }
    }

    [XmlSerializeIgnore]
    public class BumpTimesByKitchenQueueDayPartDayPart : ISerialize
    {
        public int DayPartId { get; set; }
        public TimeSpan Time { get; set; }
        public int OrderCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The fields come in a fixed order of id, time and then count, and Write must emit the
            // same sequence.
            this.DayPartId = reader.ReadInt32();
            this.Time = reader.ReadTimeSpan();
            this.OrderCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.DayPartId);
            writer.WriteTimeSpan(this.Time);
            writer.WriteInt32(this.OrderCount);
        }
    }

    [XmlSerializeIgnore]
    public class BumpTimesByKitchenQueueDayParts : Dictionary<int, BumpTimesByKitchenQueueDayPart>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // A count of zero or less leaves the map empty, and a repeated key makes Add throw, so
            // each queue id may appear only once in the stream.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; ++i)
            {
                // The key travels separately from the value's own KitchenQueueId, so Read keeps
                // the written key whatever that property holds.
                var key = reader.ReadInt32();
                var value = reader.ReadObject<BumpTimesByKitchenQueueDayPart>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The layout is the count, then a key and an object for each entry. For example, keys
            // 3 and 7 give 2, 3, <entry>, 7, <entry>. Enumeration order does not matter to Read,
            // which rebuilds the map by key.
            writer.WriteInt32(this.Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class BumpTimesByKitchenQueueDayPartDayParts : Dictionary<int, BumpTimesByKitchenQueueDayPartDayPart>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; ++i)
            {
                // As with the outer map, duplicate keys throw on Add, and the key is independent
                // of the value's DayPartId.
                var key = reader.ReadInt32();
                var value = reader.ReadObject<BumpTimesByKitchenQueueDayPartDayPart>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }
}
