using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Stores all Sales by Interval Detail records
    /// </summary>
    [XmlSerializeIgnore]
    public class SalesByIntervalData : ReportData
    {
        /// <summary>
        /// Gets and sets the report interval.
        /// </summary>
        public ReportInterval Interval { get; set; }

        /// <summary>
        /// Gets and sets the dictionary of Sales by Interval records
        /// </summary>
        public Dictionary<int, SalesByIntervalDetail> Details { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SalesByIntervalData( )
        {
            Details = new Dictionary<int, SalesByIntervalDetail>();
        }

        /// <summary>
        /// Constructor. Takes the report interval and a populated Sales by Interval Detail records dictionary.
        /// </summary>
        /// <param name="reportInterval">The report interval.</param>
        /// <param name="details">The details.</param>
        public SalesByIntervalData( ReportInterval reportInterval, Dictionary<int, SalesByIntervalDetail> details )
            : base()
        {
            Interval = reportInterval;
            Details = details;
        }

        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read( IReader reader )
        {
            base.Read( reader );

            // Interval is stored as a 16-bit value, so ReportInterval members must fit in a short.
            // Read and Write must both keep the Int16 width.
            Interval = ( ReportInterval )reader.ReadInt16();
            // A count of N is followed by N pairs, each an int key and then a detail object.
            int detailsCnt = reader.ReadInt32();
            Details = new Dictionary<int, SalesByIntervalDetail>( detailsCnt );
            for( int i = 0; i < detailsCnt; ++i )
            {
                var destinationId = reader.ReadInt32();
                var destinationDetail = reader.ReadObject<SalesByIntervalDetail>();
                // Add throws if the same key appears twice in the stream.
                Details.Add( destinationId, destinationDetail );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write( IWriter writer )
        {
            base.Write( writer );

            // The cast to short truncates any enum value outside the Int16 range.
            writer.WriteInt16( ( short )Interval );
            writer.WriteInt32( Details.Count );
            foreach( var kvp in Details )
            {
                int destinationId = kvp.Key;
                writer.WriteInt32( destinationId );

                SalesByIntervalDetail destinationDetail = kvp.Value;
                writer.WriteObject( destinationDetail );
            }
        }
    }
}
