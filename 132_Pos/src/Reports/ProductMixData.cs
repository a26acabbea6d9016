/*
 * Carries product mix rows, each with an item, its revenue center, group ids, quantity, value and
 * average price. The report writes its base state, then a count and each ProductMixDetail. Read
 * rebuilds a new list in that order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json.Linq;

namespace Pos.Reports
{
	public class ProductMixData : ReportData
	{
		public List<ProductMixDetail> Details { set; get; }

		public ProductMixData()
		{
			Details = new List<ProductMixDetail>();
		}

		/// <summary>
		/// Keeps the caller's list itself, so later changes to that list affect this report.
		/// </summary>
		public ProductMixData(List<ProductMixDetail> details)
		{
			Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			var count = reader.ReadInt32();
			// A new list sized to the count replaces Details, dropping anything set before Read.
			Details = new List<ProductMixDetail>(count);
			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<ProductMixDetail>();
				Details.Add(item);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(Details.Count);
			foreach (var item in Details)
			{
				writer.WriteObject(item);
			}
		}
	}

	public class ProductMixDetail : ISerialize
	{
		public decimal AveragePrice { get; set; }
		/// <summary>
		/// The constructor gives each detail a non-null IdList. Read replaces it with the object
		/// from the stream.
		/// </summary>
		public IdList GroupIds { get; set; }
		public string ItemName { get; set; }
		public string RevenueCenterName { get; set; }
		public int TotalQuantity { get; set; }
		public decimal TotalValue { get; set; }

		public ProductMixDetail()
		{
			GroupIds = new IdList();
		}

		void ISerialize.Read(IReader reader)
		{
			// AveragePrice comes first, then GroupIds as a nested object. Write must keep this
			// exact order.
			AveragePrice = reader.ReadDecimal();
			GroupIds = reader.ReadObject<IdList>();
			ItemName = reader.ReadString();
			RevenueCenterName = reader.ReadString();
			TotalQuantity = reader.ReadInt32();
			TotalValue = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(AveragePrice);
			writer.WriteObject(GroupIds);
			writer.WriteString(ItemName);
			writer.WriteString(RevenueCenterName);
			writer.WriteInt32(TotalQuantity);
			writer.WriteDecimal(TotalValue);
		}
	}
}
