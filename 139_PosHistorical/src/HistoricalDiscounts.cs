/*
 * Serializes a list of discounts as an Int32 count followed by each discount's own stream; Read
 * trusts that count both to size the list and to decide how many items to read.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
	public sealed class HistoricalDiscounts : List <HistoricalDiscount>, ISerialize
	{
		void ISerialize.Read (IReader reader)
		{
			int capacity = reader.ReadInt32();
			this.Capacity = capacity;
			for ( int i = 0; i < capacity; ++i )
			{
				var item = reader.ReadObject<HistoricalDiscount>();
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
