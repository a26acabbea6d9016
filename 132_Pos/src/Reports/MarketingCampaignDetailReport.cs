/*
 * Carries a marketing campaign detail report in binary form as a list of order rows. The report
 * data writes its base fields and then the list. The list writes a count and then each row, and
 * each row writes amount, employee, location, order id, formatted id, campaign name and close
 * time. At every level, Read has to consume the values in exactly the order Write produced them.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class MarketingCampaignDetailData : ReportData
	{
		public MarketingCampaignDetailDetails Details { get; set; }

		public MarketingCampaignDetailData()
		{
			Details = new MarketingCampaignDetailDetails();
		}

		public MarketingCampaignDetailData( MarketingCampaignDetailDetails details )
		{
			Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			Details = reader.ReadObject<MarketingCampaignDetailDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			writer.WriteObject( Details );
		}
	}

	/// <summary>
	/// This type and the list below are both marked XmlSerializeIgnore, so rows travel only through
	/// the binary ISerialize path.
	/// </summary>
	[XmlSerializeIgnore]
	public class MarketingCampaignDetailDetail : ISerialize
	{
		public Decimal Amount { get; set; }
		public String EmployeeName { get; set; }
		public String LocationName { get; set; }
		public Int64 OrderId { get; set; }
		public String OrderIdFormatted { get; set; }
		public String MarketingCampaignName { get; set; }
		public DateTime CloseTime { get; set; }

		void ISerialize.Read( IReader reader )
		{
			Amount = reader.ReadDecimal();
			EmployeeName = reader.ReadString();
			LocationName = reader.ReadString();
			OrderId = reader.ReadInt64();
			OrderIdFormatted = reader.ReadString();
			MarketingCampaignName= reader.ReadString();
			CloseTime = reader.ReadDateTime();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteDecimal( Amount );
			writer.WriteString( EmployeeName );
			writer.WriteString( LocationName );
			writer.WriteInt64( OrderId );
			writer.WriteString( OrderIdFormatted );
			writer.WriteString( MarketingCampaignName );
			writer.WriteDateTime( CloseTime );
		}
	}

	[XmlSerializeIgnore]
	public sealed class MarketingCampaignDetailDetails : List<MarketingCampaignDetailDetail>, ISerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();
			// Setting Capacity from the stream count avoids regrowth during Add; a negative count
			// makes the Capacity setter throw.
			this.Capacity = count;

			for ( Int32 i = 0; i < count; i++ )
			{
				MarketingCampaignDetailDetail salesByDayDetail = reader.ReadObject<MarketingCampaignDetailDetail>();
				this.Add( salesByDayDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Count );

			foreach ( MarketingCampaignDetailDetail item in this )
			{
				writer.WriteObject( item );
			}
		}
	}
}
