/*
 * Carries a sales and cash summary with one row per location, holding declared cash, over/short,
 * deposits, gross and net sales. The report writes its base fields and then the row list. In
 * binary form the list is a count followed by rows of values by position. In XML form it is a
 * Details element of Detail items whose values are named with nameof. Each row's four read and
 * write methods must list the six fields in the same order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public class SalesAndCashSummaryByLocationData : ReportData
	{
		public SalesAndCashSummaryByLocationDetails Details { get; set; }

		public SalesAndCashSummaryByLocationData()
		{
			this.Details = new SalesAndCashSummaryByLocationDetails();
		}

		public SalesAndCashSummaryByLocationData(SalesAndCashSummaryByLocationDetails details)
		{
			this.Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			this.Details = reader.ReadObject<SalesAndCashSummaryByLocationDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.Details);
		}

		/// <summary>
		/// Hands the current Details to ReadObjectList and stores what it returns, so Details is
		/// replaced by the XML result.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			this.Details = reader.ReadObjectList<SalesAndCashSummaryByLocationDetails, SalesAndCashSummaryByLocationDetail>("Details", "Detail", this.Details);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList("Details", "Detail", this.Details);
		}
	}

	public class SalesAndCashSummaryByLocationDetail : ISerialize, IXmlSerialize
	{
		public decimal DeclaredCash { get; set; }
		/// <summary>
		/// Stored as given; nothing here derives it from DeclaredCash or the sales figures.
		/// </summary>
		public decimal OverShort { get; set; }
		public decimal Deposits { get; set; }
		public decimal GrossSales { get; set; }
		public string LocationName { get; set; }
		public decimal NetSales { get; set; }

		/// <summary>
		/// Binary read is by position: four decimals, the location name, then NetSales, exactly as
		/// Write emits them.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.DeclaredCash = reader.ReadDecimal();
			this.OverShort = reader.ReadDecimal();
			this.Deposits = reader.ReadDecimal();
			this.GrossSales = reader.ReadDecimal();
			this.LocationName = reader.ReadString();
			this.NetSales = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(this.DeclaredCash);
			writer.WriteDecimal(this.OverShort);
			writer.WriteDecimal(this.Deposits);
			writer.WriteDecimal(this.GrossSales);
			writer.WriteString(this.LocationName);
			writer.WriteDecimal(this.NetSales);
		}

		/// <summary>
		/// Each value is read under its property name, with the current value as the second
		/// argument, which is zero or null on a fresh row.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.DeclaredCash = reader.ReadDecimal(nameof(this.DeclaredCash), this.DeclaredCash);
			this.OverShort = reader.ReadDecimal(nameof(this.OverShort), this.OverShort);
			this.Deposits = reader.ReadDecimal(nameof(this.Deposits), this.Deposits);
			this.GrossSales = reader.ReadDecimal(nameof(this.GrossSales), this.GrossSales);
			this.LocationName = reader.ReadString(nameof(this.LocationName), this.LocationName);
			this.NetSales = reader.ReadDecimal(nameof(this.NetSales), this.NetSales);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteDecimal(nameof(this.DeclaredCash), this.DeclaredCash);
			writer.WriteDecimal(nameof(this.OverShort), this.OverShort);
			writer.WriteDecimal(nameof(this.Deposits), this.Deposits);
			writer.WriteDecimal(nameof(this.GrossSales), this.GrossSales);
			writer.WriteString(nameof(this.LocationName), this.LocationName);
			writer.WriteDecimal(nameof(this.NetSales), this.NetSales);
		}
	}

	public sealed class SalesAndCashSummaryByLocationDetails : List<SalesAndCashSummaryByLocationDetail>, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Capacity is taken from the stream count before any row is read, and a count of 0 yields
		/// an empty list.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			//Read the count;
			int count = reader.ReadInt32();

			//Set the capacity;
			this.Capacity = count;

			//For each item...
			for (int i = 0; i < count; i++)
			{
				//Read the detail.
				SalesAndCashSummaryByLocationDetail item = reader.ReadObject<SalesAndCashSummaryByLocationDetail>();

				//Add the item.
				this.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			//Write the count.
			writer.WriteInt32(this.Count);

			//For each item...
			foreach (SalesAndCashSummaryByLocationDetail detail in this)
			{
				//Write the detail.
				writer.WriteObject(detail);
			}
		}

		/// <summary>
		/// Adds items to this existing list. Items are named after the row type, unlike the Detail
		/// name the report-level methods pass.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems(nameof(SalesAndCashSummaryByLocationDetail), this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems(nameof(SalesAndCashSummaryByLocationDetail), this);
		}
	}
}
