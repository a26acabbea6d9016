using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartQueue : ISerialize
    {
        /// <summary>
        /// Gets or sets the name of the kitchen queue.
        /// </summary>
        /// <value>
        /// The name of the kitchen queue.
        /// </value>
        public string KitchenQueueName { get; set; }

        /// <summary>
        /// Gets or sets the thresholds. 0 - 60, 61 - 120, etc
        /// </summary>
        /// <value>
        /// The thresholds.
        /// </value>
        public Dictionary<int, string> ThresholdNames { get; set; }

        /// <summary>
        /// Gets or sets the day parts.
        /// </summary>
        /// <value>
        /// The day parts.
        /// </value>
        public KitchenPerformanceByDayPartDetails DayParts { get; set; }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Read mirrors Write field for field: name, threshold count, then each threshold key
            // and label, then the day parts. Reordering either side without the other misreads
            // every field after the change.
            KitchenQueueName = reader.ReadString();

            // The count is written ahead of the entries so the reader knows how many key/label
            // pairs follow. It is also used to presize the dictionary.
            int count = reader.ReadInt32();
            ThresholdNames = new Dictionary<int, string>(count);
            for (int i = 0; i < count; i++)
            {
                int k = reader.ReadInt32();
                string v = reader.ReadString();
                // Add throws on a duplicate key. A stream carrying the same threshold key twice
                // fails here instead of silently overwriting.
                ThresholdNames.Add(k, v);
            }
            DayParts = reader.ReadObject<KitchenPerformanceByDayPartDetails>();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(KitchenQueueName);

            // Write dereferences ThresholdNames with no null check, so the dictionary must be
            // assigned before this queue is written.
            writer.WriteInt32(ThresholdNames.Count);
            foreach (KeyValuePair<int, string> kvp in ThresholdNames)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                string value = kvp.Value;
                writer.WriteString(value);
            }
            writer.WriteObject(DayParts);
        }
        #endregion
    }

    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartDetails : Dictionary<string, KitchenPerformanceByDayPartDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Entries are added onto whatever this dictionary already holds. Reading into a
            // non-empty instance merges, and a repeated day-part name throws.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                var val = reader.ReadObject<KitchenPerformanceByDayPartDetail>();
                Add(key, val);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Entries go out in the dictionary's enumeration order, and Read restores them in the
            // same sequence.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<string, KitchenPerformanceByDayPartDetail> kvp in this)
            {
                var key = kvp.Key;
                writer.WriteString(key);
                var val = kvp.Value;
                writer.WriteObject(val);
            }
        }
        #endregion
    }

    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartDetail : ISerialize
    {
        /// <summary>
        /// The name of the day part
        /// </summary>
        public string DayPartName { get; set; }

        /// <summary>
        /// The time of day in which this daypart starts
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Counters for each threshold. 
        /// </summary>
        public Dictionary<int, int> ThresholdOrders { get; set; }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            DayPartName = reader.ReadString();
            StartTime = reader.ReadDateTime();

            // Per-threshold counters are written as key and count pairs. Each key is the
            // threshold's upper bound in seconds, matching a ThresholdNames key of the owning
            // queue.
            int count = reader.ReadInt32();
            ThresholdOrders = new Dictionary<int, int>(count);
            for (int i = 0; i < count; i++)
            {
                int k = reader.ReadInt32();
                int v = reader.ReadInt32();
                ThresholdOrders.Add(k, v);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(DayPartName);
            writer.WriteDateTime(StartTime);

            // ThresholdOrders must be non-null before writing; an instance that was never read or
            // assigned would fail here.
            writer.WriteInt32(ThresholdOrders.Count);
            foreach (KeyValuePair<int, int> kvp in ThresholdOrders)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                int value = kvp.Value;
                writer.WriteInt32(value);
            }
        }
        #endregion
    }
}
