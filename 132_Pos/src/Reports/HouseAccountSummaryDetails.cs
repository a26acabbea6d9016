/*
 * A list of house account rows written as an Int32 count and then each row. Read sets Capacity to
 * the count and appends that many rows, so a negative count throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public sealed class HouseAccountSummaryDetails : List< HouseAccountSummaryDetail >, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			Capacity = count;

			for ( Int32 index = 0; index < count; index++ )
			{
				HouseAccountSummaryDetail detail = reader.ReadObject< HouseAccountSummaryDetail >();
				Add( detail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			// Write number of elements in list
			writer.WriteInt32( this.Count );

			// Write all details
			foreach ( HouseAccountSummaryDetail detail in this )
			{
				writer.WriteObject( detail );
			}
		}

		#endregion
	}
}
