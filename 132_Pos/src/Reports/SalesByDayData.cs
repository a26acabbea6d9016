/*
 * Sends day-by-day sales totals as a binary list. The report data writes its base fields and then
 * the list, the list writes a count and then each day, and each day writes its business date,
 * transaction count, gross sales and net sales in that order.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class SalesByDayData : ReportData
	{
		public SalesByDayDetails Details { get; set; }

		public SalesByDayData()
		{
			Details = new SalesByDayDetails();
		}

		public SalesByDayData( SalesByDayDetails details )
		{
			Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );
			Details = reader.ReadObject<SalesByDayDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
			writer.WriteObject( Details );
		}
	}

	/// <summary>
	/// Rows exist only on the binary path, since the type is marked XmlSerializeIgnore.
	/// </summary>
	[XmlSerializeIgnore]
	public class SalesByDayDetail : ISerialize
	{
		public DateTime BusinessDate { get; set; }
		public Int32 Transactions { get; set; }
		public Decimal GrossSales { get; set; }
		public Decimal NetSales { get; set; }

		void ISerialize.Read( IReader reader )
		{
			BusinessDate = reader.ReadDateTime();
			Transactions = reader.ReadInt32();
			GrossSales = reader.ReadDecimal();
			NetSales = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteDateTime( BusinessDate );
			writer.WriteInt32( Transactions );
			writer.WriteDecimal( GrossSales );
			writer.WriteDecimal( NetSales );
		}
	}

	public sealed class SalesByDayDetails : List<SalesByDayDetail>, ISerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			// Capacity follows the stream count so that adding rows doesn't regrow the list, and a
			// negative count throws.
			this.Capacity = count;

			for ( Int32 i = 0; i < count; i++ )
			{
				SalesByDayDetail salesByDayDetail = reader.ReadObject<SalesByDayDetail>();
				this.Add( salesByDayDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Count );

			foreach ( SalesByDayDetail item in this )
			{
				writer.WriteObject( item );
			}
		}
	}
}
