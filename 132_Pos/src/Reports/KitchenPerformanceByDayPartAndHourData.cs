using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// The report payload is the base report fields followed by the queue collection. Base data is
    /// always read and written first, so subclasses must keep that order.
    /// </summary>
    public class KitchenPerformanceByDayPartAndHourData : ReportData
    {
        /// <summary>
        /// Gets or sets all of the queues.
        /// </summary>
        /// <value>
        /// The queues.
        /// </value>
        public KitchenPerformanceByDayPartAndHourQueues Queues { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByDayPartAndHourData"/> class.
        /// </summary>
        public KitchenPerformanceByDayPartAndHourData()
            : base()
        {
            // The queue collection starts empty rather than null so a freshly built report can be
            // written straight away.
            this.Queues = new KitchenPerformanceByDayPartAndHourQueues();
        }

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, matching the order in Write.
            base.Read(reader);
            this.Queues = reader.ReadObject<KitchenPerformanceByDayPartAndHourQueues>();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Queues);
        }
    }
}
