/*
 * Extends ReportData with a dictionary of product mix results keyed by int, serialized after the
 * base class's own data. Read and Write each call the base first and then handle the count and
 * key-object pairs, so both must keep that order.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class ProductMixByRevenueCenterData : ReportData
	{
		#region Public Properties

		public Dictionary<int, ProductMixRevenueCenter> RevenueCenters { get; set; }

		#endregion
		#region Constructors

		public ProductMixByRevenueCenterData()
			: base()
		{
			RevenueCenters = new Dictionary<int, ProductMixRevenueCenter>();
		}

		#endregion
		#region ISerialize Members

		protected override void Read(IReader reader)
		{
			// Base data has to be consumed first because Write emits it before the dictionary.
			base.Read(reader);

			int length = reader.ReadInt32();
			RevenueCenters = new Dictionary<int, ProductMixRevenueCenter>(length);

			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				ProductMixRevenueCenter revenueCenter = reader.ReadObject<ProductMixRevenueCenter>();

				RevenueCenters.Add(key, revenueCenter);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(RevenueCenters.Count);

			foreach (KeyValuePair<int, ProductMixRevenueCenter> kvp in RevenueCenters)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				ProductMixRevenueCenter revenueCenter = kvp.Value;
				writer.WriteObject(revenueCenter);
			}
		}

		#endregion
	}
}
