using System.Collections.Generic;

namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// The payload is the base report fields followed by queues. Each queue maps threshold keys to
    /// one detail row.
    /// </summary>
    public class KitchenPerformanceData : ReportData
    {
        public KitchenPerformanceQueues Queues
        {
            get;
            set;
        }

        /// <summary>
        /// Queues starts empty so the report can be written before it is filled.
        /// </summary>
        public KitchenPerformanceData()
            : base()
        {
            this.Queues = new KitchenPerformanceQueues();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Replaces Queues with the collection read after the base fields.
            this.Queues = reader.ReadObject<KitchenPerformanceQueues>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Queues);
        }
    }

    /// <summary>
    /// Handles the data for one row in the KitchenPerformance result. This row represents one threshold for one queue
    /// </summary>
    [XmlSerializeIgnore]
    public class KitchenPerformanceQueueDetail : ISerialize
    {
        /// <summary>
        /// Gets or sets the Name of the Kitchen Queue
        /// </summary>
        /// <value>The Name of the Queue</value>
        public string KitchenQueueName { get; set; }

        /// <summary>
        /// Gets or sets the ThresholdSeconds
        /// </summary>
        /// <value>The ThresholdSeconds</value>
        public int ThresholdSeconds { get; set; }

        /// <summary>
        /// Gets or sets the OrderCount
        /// </summary>
        /// <value>The OrderCount</value>
        public int OrderCount { get; set; }

        /// <summary>
        /// Gets or sets whether this queue counts towards the averages.
        /// </summary>
        /// <value>True if the queue is included in the averages.</value>
        public bool IncludeInAverages { get; set; }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The order is name, threshold seconds, order count, then the averaging flag, matching
            // Write.
            KitchenQueueName = reader.ReadString();
            ThresholdSeconds = reader.ReadInt32();
            OrderCount = reader.ReadInt32();
            this.IncludeInAverages = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(KitchenQueueName);
            writer.WriteInt32(ThresholdSeconds);
            writer.WriteInt32(OrderCount);
            writer.WriteBoolean(this.IncludeInAverages);
        }
        #endregion
    }

    /// <summary>
    /// The outer dictionary is keyed by an integer per queue; each value holds that queue's
    /// thresholds.
    /// </summary>
    [XmlSerializeIgnore]
    public class KitchenPerformanceQueues : Dictionary<int, KitchenPerformanceQueueThresholds>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Entries are appended to any existing content. A duplicate queue key throws.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceQueueThresholds>();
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
            foreach (KeyValuePair<int, KitchenPerformanceQueueThresholds> kvp in this)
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
    /// The inner dictionary is keyed per threshold. Each key is written alongside, and separately
    /// from, the detail's own ThresholdSeconds.
    /// </summary>
    [XmlSerializeIgnore]
    public class KitchenPerformanceQueueThresholds : Dictionary<int, KitchenPerformanceQueueDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // A repeated threshold key in the stream makes Add throw.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceQueueDetail>();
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
            foreach (KeyValuePair<int, KitchenPerformanceQueueDetail> kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var val = kvp.Value;
                writer.WriteObject(val);
            }
        }
        #endregion
    }

}
