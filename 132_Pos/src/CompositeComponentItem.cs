/*
 * Describes one selectable item within a composite component, with an optional overriding price,
 * and serializes it in binary and XML. Both XML paths require an overriding item to have a price:
 * when OverridePrice is true and Price is null, Price becomes 0. Clone goes through the library's
 * binary serializer.
 */
using System;
namespace Pos
{
	[Serializable]
	public class CompositeComponentItem : Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize, Syrator.Settings.Common.IUniqueKeyInt32
	{
		/// <summary>
		/// Still read and written in both formats, because the binary layout is positional and
		/// dropping this field would shift every field after it.
		/// </summary>
		[Obsolete]
		[Syrator.Foundation.XmlSerializeDefault("0")]
		public int ChildPriceId { get; set; }

		public int Id { get; set; }

		[Syrator.Foundation.XmlSerializeDefault("false")]
		public bool IsDefault { get; set; }

		public int ItemId { get; set; }

		[Syrator.Foundation.XmlSerializeDefault("false")]
		public bool OverridePrice { get; set; }

		[Syrator.Foundation.XmlSerializeDefault("null")]
		public decimal? Price { get; set; }

		/// <summary>
		/// Copies the item through the library's binary serializer rather than field by field.
		/// </summary>
		public CompositeComponentItem Clone()
		{
			return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
		}

		/// <summary>
		/// Unlike the XML paths, the binary read keeps Price exactly as stored, null included, even
		/// when OverridePrice is true.
		/// </summary>
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			this.ChildPriceId = reader.ReadInt32();
			this.Id = reader.ReadInt32();
			this.IsDefault = reader.ReadBoolean();
			this.ItemId = reader.ReadInt32();
			this.OverridePrice = reader.ReadBoolean();
			this.Price = reader.ReadDecimalNull();
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(this.ChildPriceId);
			writer.WriteInt32(this.Id);
			writer.WriteBoolean(this.IsDefault);
			writer.WriteInt32(this.ItemId);
			writer.WriteBoolean(this.OverridePrice);
			writer.WriteDecimalNull(this.Price);
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			this.ChildPriceId = reader.ReadInt32("ChildPriceId", 0);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.IsDefault = reader.ReadBoolean("IsDefault", false);
			this.ItemId = reader.ReadInt32("ItemId", this.ItemId);
			this.OverridePrice = reader.ReadBoolean("OverridePrice", false);
			// Example: XML with OverridePrice true and no Price reads back with Price 0.0. With
			// OverridePrice false, a missing Price stays null.
			this.Price = reader.ReadDecimalNull("Price", default(decimal?));
			if (this.OverridePrice)
			{
				if (!this.Price.HasValue)
				{
					this.Price = 0.0m;
				}
			}
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			// This write changes the instance itself, so after an overriding item with no price is
			// written, its Price is 0.0 in memory too.
			if (OverridePrice)
			{
				if (!Price.HasValue)
				{
					Price = 0.0m;
				}
			}
			// The third argument of each write repeats the XmlSerializeDefault value on the
			// property and the read fallback; keep all three in step.
			writer.WriteInt32("ChildPriceId", this.ChildPriceId, 0);
			writer.WriteInt32("Id", this.Id);
			writer.WriteBoolean("IsDefault", this.IsDefault, false);
			writer.WriteInt32("ItemId", this.ItemId);
			writer.WriteBoolean("OverridePrice", this.OverridePrice, false);
			writer.WriteDecimalNull("Price", this.Price, default(decimal?));
		}
	}
}
