using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Stores all destination detail records
    /// </summary>
    [XmlSerializeIgnore]
    public class SalesByDestinationData : ReportData
    {
        /// <summary>
        /// Gets and sets the dictionary of destination detail records
        /// </summary>
        public Dictionary<int, DestinationDetail> Details { get; set; }

        /// <summary>
        ///Constructor
        /// </summary>
        public SalesByDestinationData( )
        {
            Details = new Dictionary<int, DestinationDetail>();
        }

        /// <summary>
        /// Constructor. Takes a populated Destination detail records dictionary.
        /// </summary>
        /// <param name="details">The details.</param>
        public SalesByDestinationData( Dictionary<int, DestinationDetail> details )
        {
            Details = details;
        }

        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read( IReader reader )
        {
            // The base fields come first in the stream, so base.Read must run before the count is
            // read, as Write does.
            base.Read( reader );

            // This count sizes the dictionary and sets how many key and detail pairs follow. A
            // negative value makes the constructor throw.
            int detailsCnt = reader.ReadInt32();
            Details = new Dictionary<int, DestinationDetail>( detailsCnt );
            for( int i = 0; i < detailsCnt; ++i )
            {
                var destinationId = reader.ReadInt32();
                var destinationDetail = reader.ReadObject<DestinationDetail>();
                // Add throws on a repeated destination id, so a stream with duplicate keys fails
                // partway through the read.
                Details.Add( destinationId, destinationDetail );
            }
        }

        /// <summary>
        /// Writes out the specified wWriter.
        /// </summary>
        /// <param name="writer">The w writer.</param>
        protected override void Write( IWriter writer )
        {
            base.Write( writer );

            // Details must not be null here. The constructor that takes a dictionary stores
            // whatever it is given.
            writer.WriteInt32( Details.Count );
            foreach( var kvp in Details )
            {
                int destinationId = kvp.Key;
                writer.WriteInt32( destinationId );

                DestinationDetail destinationDetail = kvp.Value;
                writer.WriteObject( destinationDetail );
            }
        }
    }
}
