/*
 * Pairs modifier code ids with prices, each entry under its own Id, and keeps them in a list. The
 * binary form is a count followed by the entries, and XML uses list items named after the entry
 * type.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class ModifierCodesPricing : List<ModifierCodePricing>, ISerialize, IXmlSerialize
	{
		#region Binary Serialize

		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			// Presetting the capacity avoids growing the list while adding. A negative count
			// throws here because the capacity would fall below Count.
			Capacity = count;
			for (var i = 0; i < count; i++)
			{
				var value = reader.ReadObject<ModifierCodePricing>();
				Add(value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var value in this)
			{
				writer.WriteObject(value);
			}
		}

		#endregion

		#region Xml Serialize

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems(nameof(ModifierCodePricing), this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems(nameof(ModifierCodePricing), this);
		}

		#endregion
	}

	[Serializable]
	public class ModifierCodePricing : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public int ModifierCodeId { get; set; }

		public int Id { get; set; }

		public decimal Price { get; set; }

		#region Binary Serialize

		void ISerialize.Read(IReader reader)
		{
			// The order ModifierCodeId, Id, Price must match Write.
			ModifierCodeId = reader.ReadInt32();
			Id = reader.ReadInt32();
			Price = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(ModifierCodeId);
            writer.WriteInt32(Id);
			writer.WriteDecimal(Price);
		}

		#endregion

		#region Xml Serialize

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each XML field falls back to its current value, so missing elements leave the
			// defaults, such as 0, in place.
			ModifierCodeId = reader.ReadInt32("ModifierCodeId", ModifierCodeId);
			Id = reader.ReadInt32("Id", Id);
			Price = reader.ReadDecimal("Price", Price);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("ModifierCodeId", ModifierCodeId);
			writer.WriteInt32("Id", Id);
			writer.WriteDecimal("Price", Price);
		}

		#endregion
	}
}
