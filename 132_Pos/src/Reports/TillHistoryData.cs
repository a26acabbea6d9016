using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Stores historical till report data.
    /// </summary>
    public class TillHistoryData : ReportData
    {
        /// <summary>
        /// Gets and sets the historical till details.
        /// </summary>
        public HistoricalTillDetails Details { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public TillHistoryData( ) : base()
        {
            Details = new HistoricalTillDetails();
        }

        /// <summary>
        /// Constructor. Takes a populated HistoricalTillDetails collection.
        /// </summary>
        /// <param name="details">The details.</param>
        public TillHistoryData( HistoricalTillDetails details)
            : base()
        {
            // The given collection is stored as is, so a null argument would fail later when Write
            // runs.
            Details = details;
        }

        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read( IReader reader )
        {
            // The base fields must be read first to mirror Write.
            base.Read( reader );

            // The details collection is nested as one object that carries its own count.
            Details = reader.ReadObject<HistoricalTillDetails>();
        }

        /// <summary>
        /// Writes out the specified wWriter.
        /// </summary>
        /// <param name="writer">The w writer.</param>
        protected override void Write( IWriter writer )
        {
            base.Write( writer );

            writer.WriteObject( Details );
        }
    }
}
