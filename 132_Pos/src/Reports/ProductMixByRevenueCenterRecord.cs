/*
 * Defines the nested layers of the product mix report: ProductMixRevenueCenter holds a name and a
 * dictionary of per-item ProductMixByRevenueCenterDetail values keyed by int. Both serialize
 * positionally. The center writes its name, the item count, then each key with its detail as a
 * nested object. The detail writes its name, a quantity and three decimals.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class ProductMixRevenueCenter : ISerialize
	{
		#region Public Properties

		public string Name { get; set; }
		public Dictionary<int, ProductMixByRevenueCenterDetail> Details { get; set; }

		#endregion
		#region Constructors

		public ProductMixRevenueCenter()
		{
			Details = new Dictionary<int, ProductMixByRevenueCenterDetail>();
		}

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadString();
			int length = reader.ReadInt32();
			// Replaces whatever Details held; a repeated key in the stream makes Dictionary.Add
			// throw ArgumentException.
			Details = new Dictionary<int, ProductMixByRevenueCenterDetail>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				ProductMixByRevenueCenterDetail rec = reader.ReadObject<ProductMixByRevenueCenterDetail>();
				Details.Add(key, rec);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteInt32(Details.Count);
			foreach (KeyValuePair<int, ProductMixByRevenueCenterDetail> details in Details)
			{
				int id = details.Key;
				writer.WriteInt32(id);
				ProductMixByRevenueCenterDetail detail = details.Value;
				writer.WriteObject(detail);
			}
		}

		#endregion
	}

	//Each record used to populate the product mix by revenue center report for each revenue center of a business day
	[XmlSerializeIgnore]
	public class ProductMixByRevenueCenterDetail : ISerialize
	{
		#region Public Properties

		public string ItemName		{ get; set; }
		public int TotalQuantity	{ get; set; }		//total number of products sold
		public decimal TotalValue	{ get; set; }	
		public decimal AveragePrice { get; set; }
		public decimal Percent		{ get; set; }

		#endregion
		#region ISerialize Members

		/// <summary>
		/// AveragePrice and Percent are read as stored, not derived from TotalValue and
		/// TotalQuantity; the order here must match Write.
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

		#endregion
	}
}
