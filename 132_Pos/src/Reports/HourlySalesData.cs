/*
 * Holds per-hour sales totals in a dictionary keyed by an int. The report writes its base state,
 * then an entry count, then each key followed by its HourlySalesDetail. Read rebuilds a new
 * dictionary from those pairs in the same order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json.Linq;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class HourlySalesData : ReportData
	{
		public Dictionary<int, HourlySalesDetail> Details { set; get; }

		public HourlySalesData()
		{
			Details = new Dictionary<int, HourlySalesDetail>();
		}

		public HourlySalesData(Dictionary<int, HourlySalesDetail> details)
		{
			Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			var count = reader.ReadInt32();
			// The count sizes a new dictionary that replaces the current one. Dictionary.Add
			// throws if the stream contains the same key twice.
			Details = new Dictionary<int, HourlySalesDetail>(count);
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<HourlySalesDetail>();
				Details.Add(key, value);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(Details.Count);
			foreach (var item in Details)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}
	}

	[XmlSerializeIgnore]
	public class HourlySalesDetail : ISerialize
	{
		/// <summary>
		/// Hour is stored inside the detail as well as used as the dictionary key, and nothing here
		/// keeps the two equal.
		/// </summary>
		public int Hour { set; get; }
		public int OrderCount { set; get; }
		/// <summary>
		/// People is a decimal and is serialized as one. It sits between OrderCount and GrossSales
		/// in both methods.
		/// </summary>
		public decimal People { set; get; }
		public decimal GrossSales { set; get; }
		public decimal NetSales { set; get; }
		public decimal Taxes { set; get; }

		void ISerialize.Read(IReader reader)
		{
			Hour = reader.ReadInt32();
			OrderCount = reader.ReadInt32();
			People = reader.ReadDecimal();
			GrossSales = reader.ReadDecimal();
			NetSales = reader.ReadDecimal();
			Taxes = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hour);
			writer.WriteInt32(OrderCount);
			writer.WriteDecimal(People);
			writer.WriteDecimal(GrossSales);
			writer.WriteDecimal(NetSales);
			writer.WriteDecimal(Taxes);
		}
	}
}
