/*
 * Builds a flat list of active items for a report, pairing each item with its revenue center's
 * name, and serializes that list. The building constructor skips deleted items and sorts the
 * result. Read and Write move the list as a count followed by each ItemDetail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Reports
{
	public class ItemDetail : ISerialize
	{
		public string RevenueCenterName { get; set; }
		public string Name { get; set; }
		public decimal Price { get; set; }

		/// <summary>
		/// PLU may be null, so it uses the null-aware string calls, unlike the other strings.
		/// </summary>
		[SerializeNull]
		public string PLU { get; set; }

		void ISerialize.Read(IReader reader)
		{
			RevenueCenterName = reader.ReadString();
			Name = reader.ReadString();
			Price = reader.ReadDecimal();
			PLU = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(RevenueCenterName);
			writer.WriteString(Name);
			writer.WriteDecimal(Price);
			writer.WriteStringNull(PLU);
		}
	}

	public class ItemsData : ReportData
	{
		public List<ItemDetail> Items { get; set; }

		/// <summary>
		/// Kept out of serialization. The field initializer runs before the constructor body, so
		/// the comparer already exists when Sort is called.
		/// </summary>
		[SerializeIgnore]
		private ItemDetailComparer _detailComparer = new ItemDetailComparer();

		public ItemsData()
		{
			Items = new List<ItemDetail>();
		}

		public ItemsData(Items items, RevenueCenters revenueCenters)
		{
			Items = new List<ItemDetail>();
			foreach (var item in items.Values.Where(i => !i.IsDeleted))
			{
				var detail = new ItemDetail();
				var revenueCenter = revenueCenters.GetById(item.RevenueCenterId);
				// A revenue center that is missing or marked deleted shows as "Unknown" instead of
				// leaving the name null.
				detail.RevenueCenterName = revenueCenter == null ||
					revenueCenter.IsDeleted ? "Unknown" : revenueCenter.Name;
				detail.Name = item.Name;
				detail.Price = item.Price;
				detail.PLU = item.Plu;
				Items.Add(detail);
			}
			// Sorting happens only here. Read keeps whatever order the stream holds.
			Items.Sort(_detailComparer);
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			var count = reader.ReadInt32();
			Items = new List<ItemDetail>(count);
			for (var i = 0; i < count; i++)
			{
				var detail = reader.ReadObject<ItemDetail>();
				Items.Add(detail);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(Items.Count);
			foreach (var item in Items)
			{
				writer.WriteObject(item);
			}
		}
	}
}
