/*
 * Serializes a marketing campaign summary in both binary and XML form, with one row per campaign
 * holding its count, net sales, gross sales and cost. For binary, the report data writes the base
 * fields and then the list, which writes a count and then each row in field order. For XML, the
 * report data wraps the rows in a Details element with Detail items. The list used on its own
 * names its items MarketingCampaignSummaryDetail instead, so the two XML layouts differ.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class MarketingCampaignSummaryData : ReportData, IXmlSerialize
	{
		public MarketingCampaignSummaryDetails Details { get; set; }

		public MarketingCampaignSummaryData()
		{
			this.Details = new MarketingCampaignSummaryDetails();
		}

		public MarketingCampaignSummaryData( MarketingCampaignSummaryDetails details )
		{
			this.Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );
			this.Details = reader.ReadObject<MarketingCampaignSummaryDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
			writer.WriteObject( this.Details );
		}

		/// <summary>
		/// These explicit XML methods handle only Details and make no call into the base class. The
		/// current list is passed to ReadObjectList along with the element names, and the list it
		/// returns replaces Details.
		/// </summary>
		void IXmlSerialize.Read( IXmlReader reader )
		{
			this.Details = reader.ReadObjectList<MarketingCampaignSummaryDetails, MarketingCampaignSummaryDetail>( "Details", "Detail", this.Details, XmlReadListOptions.None );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteObjectList<MarketingCampaignSummaryDetail>( "Details", "Detail", this.Details );
		}
	}

	public class MarketingCampaignSummaryDetail : ISerialize, IXmlSerialize
	{
		public Int32 Id { get; set; }
		public String Name { get; set; }
		public Int32 Count { get; set; }
		public Decimal NetSales { get; set; }
		public Decimal GrossSales { get; set; }
		public Decimal Cost { get; set; }

		void ISerialize.Read( IReader reader )
		{
			this.Id = reader.ReadInt32();
			this.Name = reader.ReadString();
			this.Count = reader.ReadInt32();
			this.NetSales = reader.ReadDecimal();
			this.GrossSales = reader.ReadDecimal();
			this.Cost = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Id );
			writer.WriteString( this.Name );
			writer.WriteInt32( this.Count );
			writer.WriteDecimal( this.NetSales );
			writer.WriteDecimal( this.GrossSales );
			writer.WriteDecimal( this.Cost );
		}

		/// <summary>
		/// Each XML value is read by its element name, with the current property value passed in as
		/// well; the names must match the ones written below.
		/// </summary>
		void IXmlSerialize.Read( IXmlReader reader )
		{
			this.Id = reader.ReadInt32( "Id", this.Id );
			this.Name = reader.ReadString( "Name", this.Name );
			this.Count = reader.ReadInt32( "Count", this.Count );
			this.NetSales = reader.ReadDecimal( "NetSales", this.NetSales );
			this.GrossSales = reader.ReadDecimal( "GrossSales", this.GrossSales );
			this.Cost = reader.ReadDecimal( "Cost", this.Cost );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteInt32( "Id", this.Id );
			writer.WriteString( "Name", this.Name );
			writer.WriteInt32( "Count", this.Count );
			writer.WriteDecimal( "NetSales", this.NetSales );
			writer.WriteDecimal( "GrossSales", this.GrossSales );
			writer.WriteDecimal( "Cost", this.Cost );
		}
	}

	public sealed class MarketingCampaignSummaryDetails : List<MarketingCampaignSummaryDetail>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			// Capacity is set from the stream count before any rows are added, so a negative count
			// throws from the setter.
			this.Capacity = count;

			for ( Int32 i = 0; i < count; i++ )
			{
				MarketingCampaignSummaryDetail marketingCampaignSummaryDetail = reader.ReadObject<MarketingCampaignSummaryDetail>();
				this.Add( marketingCampaignSummaryDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );

			foreach ( MarketingCampaignSummaryDetail item in this )
			{
				writer.WriteObject( item );
			}
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			// Items are read into this list itself rather than into a new one.
			reader.ReadObjectListItems<MarketingCampaignSummaryDetail>( "MarketingCampaignSummaryDetail", this, XmlReadListOptions.None );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<MarketingCampaignSummaryDetail>( "MarketingCampaignSummaryDetail", this );
		}
	}	
}
