/*
 * A dictionary of employee summary rows keyed by Int32, written as a pair count and then each key
 * followed by its row, in enumeration order. Read adds each pair with Add, so a key repeated in
 * the stream throws ArgumentException and stops the read partway through.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	[ XmlSerializeIgnore ]
	public sealed class EmployeeSalesSummaryDetails : Dictionary< Int32, EmployeeSalesSummaryDetail >, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			for ( Int32 index = 0; index < count; index++ )
			{
				Int32 key = reader.ReadInt32();
				EmployeeSalesSummaryDetail item = reader.ReadObject< EmployeeSalesSummaryDetail >();
				base.Add( key, item );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			// Write number of key value pairs
			writer.WriteInt32( base.Count );

			// Write all key value pairs
			foreach ( KeyValuePair< Int32, EmployeeSalesSummaryDetail > pair in this )
			{
				Int32 key = pair.Key;
				writer.WriteInt32( key );

				EmployeeSalesSummaryDetail item = pair.Value;
				writer.WriteObject( item );
			}
		}

		#endregion
	}
}
