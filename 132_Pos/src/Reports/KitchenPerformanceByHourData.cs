using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// The payload is the base report fields followed by the hourly queue collection, in that order
    /// on both read and write.
    /// </summary>
    public class KitchenPerformanceByHourData : ReportData
    {
        /// <summary>
        /// Gets or sets all of the queues.
        /// </summary>
        /// <value>
        /// The queues.
        /// </value>
        public KitchenPerformanceByHourQueues Queues { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenPerformanceByHourData"/> class.
        /// </summary>
        public KitchenPerformanceByHourData()
            : base()
        {
            // Queues starts empty rather than null so an unfilled report can still be written.
            this.Queues = new KitchenPerformanceByHourQueues();
        }

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // The base fields precede Queues in the stream.
            base.Read(reader);
            this.Queues = reader.ReadObject<KitchenPerformanceByHourQueues>();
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
