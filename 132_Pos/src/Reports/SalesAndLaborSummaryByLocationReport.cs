/*
 * Carries per-location sales and labor totals in both binary and XML form. The report data writes
 * its base fields and then the list of location rows, and its XML overrides call the base before
 * writing the Details element with Detail items. Each row stores eight values and computes three
 * averages and ratios from them on demand. Those computed values never appear in either stream and
 * always reflect the stored fields after a read.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class SalesAndLaborSummaryByLocationData : ReportData
	{
		public SalesAndLaborSummaryByLocationDetails Details { get; set; }

		public SalesAndLaborSummaryByLocationData()
		{
			Details = new SalesAndLaborSummaryByLocationDetails();
		}

		public SalesAndLaborSummaryByLocationData( SalesAndLaborSummaryByLocationDetails details )
		{
			Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );
			Details = reader.ReadObject<SalesAndLaborSummaryByLocationDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
			writer.WriteObject( Details );
		}

		#region IXmlSerializable implementation

		/// <summary>
		/// Unlike the binary pair, these overrides use the wrapper names Details and Detail, while
		/// the list's own XML methods name each item after its type.
		/// </summary>
		protected override void Read( IXmlReader reader )
		{
			base.Read( reader );
			Details = reader.ReadObjectList<SalesAndLaborSummaryByLocationDetails, SalesAndLaborSummaryByLocationDetail>( "Details", "Detail", this.Details, XmlReadListOptions.None );
		}

		protected override void Write( IXmlWriter writer )
		{
			base.Write( writer );
			writer.WriteObjectList<SalesAndLaborSummaryByLocationDetail>( "Details", "Detail", this.Details );
		}

		#endregion
	}

	public class SalesAndLaborSummaryByLocationDetail : ISerialize, IXmlSerialize
	{
		public Decimal Deposits { get; set; }
		public Decimal GrossSales { get; set; }
		/// <summary>
		/// Net sales per guest; for example, 500 over 20 guests gives 25, and zero guests yields 0
		/// instead of dividing by zero.
		/// </summary>
		public Decimal GuestAverage { get { return GuestCount != 0 ? NetSales / GuestCount : 0.0m; } }
		public Decimal GuestCount { get; set; }
		public Int32 LaborMinutes { get; set; }
		/// <summary>
		/// Total pay as a fraction of net sales, not multiplied by 100; for example, 150 of pay on
		/// 500 of net sales gives 0.30, and zero net sales yields 0.
		/// </summary>
		public Decimal LaborPercent { get { return NetSales != 0.0m ? TotalPay / NetSales : 0.0m; } }
		public String LocationName { get; set; }
		public Decimal NetSales { get; set; }
		public Int32 OrderCount { get; set; }
		/// <summary>
		/// Net sales per order; for example, 500 over 25 orders gives 20, and zero orders yields 0.
		/// </summary>
		public Decimal OrderAverage { get { return OrderCount != 0 ? NetSales / OrderCount : 0.0m; } }
		public Decimal TotalPay { get; set; }

		/// <summary>
		/// Only the eight settable properties are read, in the same order Write uses, and the three
		/// computed ones follow from them.
		/// </summary>
		void ISerialize.Read( IReader reader )
		{
			this.Deposits = reader.ReadDecimal();
			this.GrossSales = reader.ReadDecimal();
			this.GuestCount = reader.ReadDecimal();
			this.LaborMinutes = reader.ReadInt32();
			this.LocationName = reader.ReadString();
			this.NetSales = reader.ReadDecimal();
			this.OrderCount = reader.ReadInt32();
			this.TotalPay = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteDecimal( this.Deposits );
			writer.WriteDecimal( this.GrossSales );
			writer.WriteDecimal( this.GuestCount );
			writer.WriteInt32( this.LaborMinutes );
			writer.WriteString( this.LocationName );
			writer.WriteDecimal( this.NetSales );
			writer.WriteInt32( this.OrderCount );
			writer.WriteDecimal( this.TotalPay );
		}

		/// <summary>
		/// Each value is read by element name with the current property value passed in, and the
		/// names match the ones written below.
		/// </summary>
		void IXmlSerialize.Read( IXmlReader reader )
		{
			this.Deposits = reader.ReadDecimal( "Deposits", this.Deposits );
			this.GrossSales = reader.ReadDecimal( "GrossSales", this.GrossSales );
			this.GuestCount = reader.ReadDecimal( "GuestCount", this.GuestCount );
			this.LaborMinutes = reader.ReadInt32( "LaborMinutes", this.LaborMinutes );
			this.LocationName = reader.ReadString( "LocationName", this.LocationName );
			this.NetSales = reader.ReadDecimal( "NetSales", this.NetSales );
			this.OrderCount = reader.ReadInt32( "OrderCount", this.OrderCount );
			this.TotalPay = reader.ReadDecimal( "TotalPay", this.TotalPay );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteDecimal( "Deposits", this.Deposits );
			writer.WriteDecimal( "GrossSales", this.GrossSales );
			writer.WriteDecimal( "GuestCount", this.GuestCount );
			writer.WriteInt32( "LaborMinutes", this.LaborMinutes );
			writer.WriteString( "LocationName", this.LocationName );
			writer.WriteDecimal( "NetSales", this.NetSales );
			writer.WriteInt32( "OrderCount", this.OrderCount );
			writer.WriteDecimal( "TotalPay", this.TotalPay );
		}
	}

	public sealed class SalesAndLaborSummaryByLocationDetails : List<SalesAndLaborSummaryByLocationDetail>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			// The list is presized from the stream count, and a negative count makes the Capacity
			// setter throw.
			this.Capacity = count;

			for ( Int32 i = 0; i < count; i++ )
			{
				SalesAndLaborSummaryByLocationDetail locationDetail = reader.ReadObject<SalesAndLaborSummaryByLocationDetail>();
				this.Add( locationDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );

			foreach ( SalesAndLaborSummaryByLocationDetail item in this )
			{
				writer.WriteObject( item );
			}
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			reader.ReadObjectListItems<SalesAndLaborSummaryByLocationDetail>( "SalesAndLaborSummaryByLocationDetail", this, XmlReadListOptions.None );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<SalesAndLaborSummaryByLocationDetail>( "SalesAndLaborSummaryByLocationDetail", this );
		}
	}
}
