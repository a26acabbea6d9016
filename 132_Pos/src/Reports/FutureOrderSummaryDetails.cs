/*
 * Defines one line of a future-order summary and a list of such lines, and lets each write itself
 * to and read itself from a binary stream through ISerialize. The list writes its count and then
 * each line as an object. Each line writes its five fields in a fixed order, and Read must consume
 * them in exactly that order.
 */
using System;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class FutureOrderSummaryDetail : ISerialize
	{
		public Int32 ItemId { get; set; }

		public Int32 ItemQuantity { get; set; }

		[SerializeNull]
		public String ItemModifiers { get; set; }

		public String ItemName { get; set;  }

		public Decimal ItemTotalSales { get; set; }

		void ISerialize.Read( IReader reader )
		{
			this.ItemId = reader.ReadInt32();
			this.ItemQuantity = reader.ReadInt32();
			// ItemModifiers is the only field that goes through the null-aware string calls, which
			// matches its SerializeNull attribute; ItemName uses the plain string calls.
			this.ItemModifiers = reader.ReadStringNull();
			this.ItemName = reader.ReadString();
			this.ItemTotalSales = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.ItemId );
			writer.WriteInt32( this.ItemQuantity );
			writer.WriteStringNull( this.ItemModifiers );
			writer.WriteString( this.ItemName );
			writer.WriteDecimal( this.ItemTotalSales );
		}
	}

	public sealed class FutureOrderSummaryDetails : System.Collections.Generic.List<FutureOrderSummaryDetail>, ISerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			this.Capacity = count;

			for ( Int32 i = 0; i < count; i++ )
			{
				FutureOrderSummaryDetail allergyDetail = reader.ReadObject<FutureOrderSummaryDetail>();
				Add( allergyDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );

			foreach ( FutureOrderSummaryDetail item in this )
			{
				writer.WriteObject( item );
			}
		}
	}
}
