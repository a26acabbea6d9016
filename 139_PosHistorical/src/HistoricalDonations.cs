/*
 * Serializes a list of donations as an Int32 count followed by each donation written through
 * WriteObject; Read sizes the list from that count before reading the items back.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
	public sealed class HistoricalDonations : List <HistoricalDonation>, ISerialize
	{
		void ISerialize.Read (IReader reader)
		{
			int capacity = reader.ReadInt32();
			this.Capacity = capacity;
			for ( int i = 0; i < capacity; ++i )
			{
				var item = reader.ReadObject<HistoricalDonation>();
				base.Add( item );
			}
		}

		void ISerialize.Write (IWriter writer)
		{
			writer.WriteInt32( this.Count );
			foreach ( var item in this )
			{
				writer.WriteObject( item );
			}
		}
	}
}
