/*
 * Holds hourly sales figures grouped by destination and serializes them as nested keyed maps. The
 * report data maps a destination id to a destination detail, and each detail maps an hour to an
 * HourlySalesAndLaborDetail. At both levels the stream holds a count followed by pairs, each an
 * Int32 key and then the nested object, and Read rebuilds the dictionaries in that same order.
 * Both types are marked XmlSerializeIgnore, so only the binary path is defined here.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class HourlySalesByDestinationData : ReportData
	{
		public Dictionary<Int32, HourlySalesByDestinationDetail> Destinations { get; set; }

		public HourlySalesByDestinationData()
		{
			this.Destinations = new Dictionary<int, HourlySalesByDestinationDetail>();
		}

		public HourlySalesByDestinationData( Dictionary<Int32, HourlySalesByDestinationDetail> destinations )
		{
			// Keeps the caller's dictionary itself rather than a copy, so later changes the caller
			// makes to it show up here.
			this.Destinations = destinations;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			int numberOfRows = reader.ReadInt32();

			// The dictionary is replaced rather than appended to, and a key that appears twice in
			// the stream makes Add throw.
			this.Destinations = new Dictionary<Int32, HourlySalesByDestinationDetail>( numberOfRows );

			for ( int i = 0; i < numberOfRows; i++ )
			{
				Int32 destinationId = reader.ReadInt32();
				HourlySalesByDestinationDetail destination = reader.ReadObject<HourlySalesByDestinationDetail>();

				this.Destinations.Add( destinationId, destination );
			}
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			writer.WriteInt32( Destinations.Count );

			foreach ( KeyValuePair<Int32, HourlySalesByDestinationDetail> keyValuePair in Destinations )
			{
				Int32 destinationId = keyValuePair.Key;
				writer.WriteInt32( destinationId );

				HourlySalesByDestinationDetail destination = keyValuePair.Value;
				writer.WriteObject( destination );
			}
		}
	}

	[XmlSerializeIgnore]
	public class HourlySalesByDestinationDetail : ISerialize
	{
		public Int32 DestinationId { get; set; }
		public String Destination { get; set; }
		public Dictionary<Int32, HourlySalesAndLaborDetail> Details { get; set; }

		public HourlySalesByDestinationDetail()
		{
			Details = new Dictionary<Int32, HourlySalesAndLaborDetail>();
		}

		public HourlySalesByDestinationDetail( Dictionary<Int32, HourlySalesAndLaborDetail> details )
		{
			Details = details;
		}

		void ISerialize.Read( IReader reader )
		{
			// The field order here is id, then name, then the hour map, and it must match Write
			// exactly.
			DestinationId = reader.ReadInt32();
			this.Destination = reader.ReadString();

			var count = reader.ReadInt32();
			this.Details = new Dictionary<Int32, HourlySalesAndLaborDetail>( count );
			for ( Int32 i = 0; i < count; i++ )
			{
				// Hour keys are taken straight from the stream, and no range check is made on them
				// here.
				Int32 hour = reader.ReadInt32();
				var detail = reader.ReadObject<HourlySalesAndLaborDetail>();
				Details.Add( hour, detail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( DestinationId );
			writer.WriteString( this.Destination );
			writer.WriteInt32( Details.Count );
			foreach ( KeyValuePair<Int32, HourlySalesAndLaborDetail> kvp in Details )
			{
				writer.WriteInt32( kvp.Key );
				writer.WriteObject( kvp.Value );
			}
		}
	}
}
