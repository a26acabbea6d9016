using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// Contains all queues, each of which can also be broken up by day parts.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartAndHourQueues : Dictionary<int, KitchenPerformanceByDayPartAndHourQueue>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Queues are keyed by an integer written ahead of each queue. A duplicate key in the
            // stream makes Add throw.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceByDayPartAndHourQueue>();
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
            foreach (KeyValuePair<int, KitchenPerformanceByDayPartAndHourQueue> kvp in this)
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
    public class KitchenPerformanceByDayPartAndHourQueue : ISerialize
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
        public KitchenPerformanceByDayPartAndHourDayParts DayParts { get; set; }

        /// <summary>
        /// If true, this queue counts towards the final averages. If false, it is ignored
        /// </summary>
        public bool IncludeInAverages { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourQueue" /> class.
        /// </summary>
        public KitchenPerformanceByDayPartAndHourQueue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourQueue"/> class.
        /// </summary>
        /// <param name="queue">The queue.</param>
        public KitchenPerformanceByDayPartAndHourQueue(KitchenQueue queue)
        {
            // Copies the queue's name and averaging flag, then builds one threshold label per
            // order format.
            KitchenQueueName = queue.Name;
            IncludeInAverages = queue.IncludeInAverages;

            // build the thresholds
            this.ThresholdNames = new Dictionary<int, string>();
            KitchenOrderFormat format = null;
            // Formats are taken in the order GetOrderFormatsBySeconds returns them. Each label
            // spans from the previous format's time to this one, so that order decides the ranges.
            foreach (KitchenOrderFormat kofFormat in queue.GetOrderFormatsBySeconds())
            {
                string name = string.Empty;

                // first one, always 0:00 to [format]
                if (format == null)
                {
                    // The first band starts at zero. For example, formats at 60 and 120 seconds
                    // give the labels "0:00 - <60 formatted>" and then "<60 formatted> - <120
                    // formatted>".
                    name = string.Format("0:00 - {0}", kofFormat.SecondsFormatted);
                }
                // otherwise [last format] to [this format]
                else
                {
                    name = string.Format("{0} - {1}", format.SecondsFormatted, kofFormat.SecondsFormatted);
                }
                format = kofFormat;

                // The key is the format's seconds cast to int. Two formats with the same
                // whole-second value make Add throw.
                this.ThresholdNames.Add((int)kofFormat.Seconds, name);
            }

            // always one last for extended
            this.ThresholdNames.Add(int.MaxValue, "Extended");

            // add one set of day parts
            this.DayParts = new KitchenPerformanceByDayPartAndHourDayParts();
        }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The field order is name, thresholds, day parts, then IncludeInAverages last. Write
            // uses the same order, so the flag must stay at the end on both sides.
            KitchenQueueName = reader.ReadString();

            int count = reader.ReadInt32();
            ThresholdNames = new Dictionary<int, string>(count);
            for (int i = 0; i < count; i++)
            {
                int k = reader.ReadInt32();
                string v = reader.ReadString();
                ThresholdNames.Add(k, v);
            }
            DayParts = reader.ReadObject<KitchenPerformanceByDayPartAndHourDayParts>();
            // This flag follows the nested day-part object. Stream readers must consume DayParts
            // fully before it.
            this.IncludeInAverages = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(KitchenQueueName);

            // ThresholdNames is dereferenced without a null check. Instances made with the
            // parameterless constructor must have it assigned before writing.
            writer.WriteInt32(ThresholdNames.Count);
            foreach (KeyValuePair<int, string> kvp in ThresholdNames)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                string value = kvp.Value;
                writer.WriteString(value);
            }
            writer.WriteObject(DayParts);
            writer.WriteBoolean(this.IncludeInAverages);
        }
        #endregion
    }

    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartAndHourDayParts : Dictionary<string, KitchenPerformanceByDayPartAndHourDayPart>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Day parts are keyed by name. A repeated name in the stream throws, and reading into
            // a populated instance adds to its existing entries.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                var val = reader.ReadObject<KitchenPerformanceByDayPartAndHourDayPart>();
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
            foreach (KeyValuePair<string, KitchenPerformanceByDayPartAndHourDayPart> kvp in this)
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
    public class KitchenPerformanceByDayPartAndHourDayPart : ISerialize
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

        /// <summary>
        /// Contains the hourly data for this day part/queue
        /// </summary>
        public KitchenPerformanceByDayPartAndHourDetails Hours { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourDayPart" /> class.
        /// </summary>
        public KitchenPerformanceByDayPartAndHourDayPart()
            : base()
        {
            // The parameterless constructor also creates empty collections, so an instance can be
            // written without setting them first.
            this.ThresholdOrders = new Dictionary<int, int>();
            this.Hours = new KitchenPerformanceByDayPartAndHourDetails();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourDayPart" /> class.
        /// </summary>
        /// <param name="dayPartName">Name of the day part.</param>
        /// <param name="formats">The formats.</param>
        public KitchenPerformanceByDayPartAndHourDayPart(string dayPartName, List<KitchenOrderFormat> formats)
        {
            // StartTime is not set here and keeps DateTime's default until assigned.
            this.Hours = new KitchenPerformanceByDayPartAndHourDetails();
            this.DayPartName = dayPartName;
            this.ThresholdOrders = new Dictionary<int, int>();

            foreach (KitchenOrderFormat format in formats)
            {
                // There is one zero counter per format, keyed by its whole seconds, plus the
                // int.MaxValue band. These keys match the ThresholdNames keys built by the queue
                // constructor from the same formats.
                this.ThresholdOrders.Add((int)format.Seconds, 0);
            }
            // Add one more for extended
            this.ThresholdOrders.Add(int.MaxValue, 0);
        }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            DayPartName = reader.ReadString();
            // StartTime goes through ReadDateTime and WriteDateTime. Both sides must keep it
            // directly after the name.
            StartTime = reader.ReadDateTime();

            int count = reader.ReadInt32();
            ThresholdOrders = new Dictionary<int, int>(count);
            for (int i = 0; i < count; i++)
            {
                int k = reader.ReadInt32();
                int v = reader.ReadInt32();
                ThresholdOrders.Add(k, v);
            }
            // Hours is read last, after the threshold counters, mirroring Write.
            this.Hours = reader.ReadObject<KitchenPerformanceByDayPartAndHourDetails>();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(DayPartName);
            writer.WriteDateTime(StartTime);

            writer.WriteInt32(ThresholdOrders.Count);
            foreach (KeyValuePair<int, int> kvp in ThresholdOrders)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                int value = kvp.Value;
                writer.WriteInt32(value);
            }
            writer.WriteObject(this.Hours);
        }
        #endregion
    }

    /// <summary>
    /// Contains all hourly break downs.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    [XmlSerializeIgnore]
    public class KitchenPerformanceByDayPartAndHourDetails : Dictionary<int, KitchenPerformanceByDayPartAndHourDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Hours are keyed by an integer that is written separately from the detail's own Hour
            // field. Nothing here checks that the two agree.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var val = reader.ReadObject<KitchenPerformanceByDayPartAndHourDetail>();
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
            foreach (KeyValuePair<int, KitchenPerformanceByDayPartAndHourDetail> kvp in this)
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
    public class KitchenPerformanceByDayPartAndHourDetail : ISerialize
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
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourDetail"/> class.
        /// </summary>
        public KitchenPerformanceByDayPartAndHourDetail()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourDetail"/> class.
        /// </summary>
        /// <param name="hour">The hour.</param>
        /// <param name="formats">The formats.</param>
        public KitchenPerformanceByDayPartAndHourDetail(int hour, List<KitchenOrderFormat> formats)
        {
            // The counter keys follow the same scheme as the day part: each format's seconds plus
            // int.MaxValue for the extended band.
            this.Hour = hour;
            this.ThresholdOrders = new Dictionary<int, int>();

            foreach (KitchenOrderFormat format in formats)
            {
                this.ThresholdOrders.Add((int)format.Seconds, 0);
            }
            // Add one more for extended
            this.ThresholdOrders.Add(int.MaxValue, 0);
        }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Hour comes first, then the count and the key/count pairs.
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

            writer.WriteInt32(ThresholdOrders.Count);
            // ThresholdOrders stays null after the parameterless constructor and must be set
            // before writing.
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
