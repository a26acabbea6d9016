using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// Contains all queues, each broken up by hours.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByHourQueues : Dictionary<int, KitchenPerformanceByHourQueue>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Queues are keyed by an integer. A duplicate key throws, and reading into a non-empty
            // instance appends to it.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceByHourQueue>();
                Add(key, val);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, KitchenPerformanceByHourQueue> kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var val = kvp.Value;
                writer.WriteObject(val);
            }
        }
        #endregion
    }

    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByHourQueue : ISerialize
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
        /// Gets or sets the hours.
        /// </summary>
        /// <value>
        /// The hours.
        /// </value>
        public KitchenPerformanceByHourDetails Hours { get; set; }

        /// <summary>
        /// If true, this queue counts towards the final averages. If false, it is ignored
        /// </summary>
        public bool IncludeInAverages { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByHourQueue"/> class.
        /// </summary>
        public KitchenPerformanceByHourQueue()
            : base()
        {
        }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The order is name, thresholds, hours, then IncludeInAverages last, matching Write.
            KitchenQueueName = reader.ReadString();

            int count = reader.ReadInt32();
            ThresholdNames = new Dictionary<int, string>(count);
            for (int i = 0; i < count; i++)
            {
                int k = reader.ReadInt32();
                string v = reader.ReadString();
                ThresholdNames.Add(k, v);
            }
            this.Hours = reader.ReadObject<KitchenPerformanceByHourDetails>();
            // The flag follows the nested Hours object, so Hours must be consumed completely
            // first.
            this.IncludeInAverages = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(KitchenQueueName);

            // The count is written ahead of the pairs so Read can presize the dictionary and know
            // how many to read.
            writer.WriteInt32(ThresholdNames.Count);
            foreach (KeyValuePair<int, string> kvp in ThresholdNames)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                string value = kvp.Value;
                writer.WriteString(value);
            }
            writer.WriteObject(this.Hours);
            writer.WriteBoolean(this.IncludeInAverages);
        }
        #endregion
    }

    /// <summary>
    /// Contains all hourly break downs.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByHourDetails : Dictionary<int, KitchenPerformanceByHourDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Hour entries are added to any existing content. A repeated hour key throws.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceByHourDetail>();
                Add(key, val);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, KitchenPerformanceByHourDetail> kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var val = kvp.Value;
                writer.WriteObject(val);
            }
        }
        #endregion
    }

    /// <summary>
    /// Contains the threshold information for an individual hour in the day.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByHourDetail : ISerialize
    {
        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        /// <value>
        /// The hour.
        /// </value>
        public int Hour { get; set; }

        /// <summary>
        /// Gets or sets the threshold orders.
        /// </summary>
        /// <value>
        /// The threshold orders.
        /// </value>
        public Dictionary<int, int> ThresholdOrders { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByHourDetail"/> class.
        /// </summary>
        public KitchenPerformanceByHourDetail()
            : base()
        {
        }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Hour comes first, then the count and the threshold key/count pairs.
            Hour = reader.ReadInt32();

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
            writer.WriteInt32(Hour);

            // ThresholdOrders must be non-null here; the parameterless constructor leaves it
            // unset.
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
