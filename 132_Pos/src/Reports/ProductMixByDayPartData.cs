/*
 * Breaks product mix down by day part in two nested levels. The report maps an int key to a
 * ProductMixDayPart, which has a name, start and end times, and its own int-keyed map of item
 * details. Each level writes a count and then key-and-object pairs, and Read rebuilds fresh
 * dictionaries level by level in the same order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json.Linq;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class ProductMixByDayPartData : ReportData
	{
		public Dictionary<int, ProductMixDayPart> DayParts { get; set; }

		public ProductMixByDayPartData()
		{
			DayParts = new Dictionary<int, ProductMixDayPart>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// A new dictionary sized to the count replaces the one from the constructor, so
			// entries added before Read are dropped. A duplicate key in the stream throws from
			// Add.
			var count = reader.ReadInt32();
			DayParts = new Dictionary<int, ProductMixDayPart>(count);
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<ProductMixDayPart>();
				DayParts.Add(key, value);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(DayParts.Count);
			foreach (var item in DayParts)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}
	}

	[XmlSerializeIgnore]
	public class ProductMixDayPart : ISerialize
	{
		public string Name { get; set; }
		public System.DateTime StartTime { get; set; }
		public System.DateTime EndTime { get; set; }
		public Dictionary<int, ProductMixByDayPartDetail> Details { get; set; }

		public ProductMixDayPart()
		{
			Details = new Dictionary<int, ProductMixByDayPartDetail>();
		}

		/// <summary>
		/// The name and both times come before the count, matching Write. The nested details are
		/// then rebuilt as key/object pairs.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadString();
			StartTime = reader.ReadDateTime();
			EndTime = reader.ReadDateTime();
			var count = reader.ReadInt32();
			// Same pattern as the outer level: a new dictionary replaces Details, and a repeated
			// key throws.
			Details = new Dictionary<int, ProductMixByDayPartDetail>(count);
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<ProductMixByDayPartDetail>();
				Details.Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteDateTime(StartTime);
			writer.WriteDateTime(EndTime);
			writer.WriteInt32(Details.Count);
			foreach (var item in Details)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var detail = item.Value;
				writer.WriteObject(detail);
			}
		}
	}

	[XmlSerializeIgnore]
	public class ProductMixByDayPartDetail : ISerialize
	{
		public string ItemName { get; set; }
		public int TotalQuantity { get; set; }
		public decimal TotalValue { get; set; }
		/// <summary>
		/// AveragePrice and Percent are stored values. Nothing here derives them from TotalQuantity
		/// or TotalValue, so they stay consistent only if the code that fills them keeps them so.
		/// </summary>
		public decimal AveragePrice { get; set; }
		public decimal Percent { get; set; }

		public ProductMixByDayPartDetail()
		{
		}

		/// <summary>
		/// Field order here matches Write: the name, an int quantity, then three decimals.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ItemName = reader.ReadString();
			TotalQuantity = reader.ReadInt32();
			TotalValue = reader.ReadDecimal();
			AveragePrice = reader.ReadDecimal();
			Percent = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(ItemName);
			writer.WriteInt32(TotalQuantity);
			writer.WriteDecimal(TotalValue);
			writer.WriteDecimal(AveragePrice);
			writer.WriteDecimal(Percent);
		}
	}
}
