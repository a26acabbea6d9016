/*
 * The list of item price changes that a PriceChange owns. In binary it is an Int32 count followed
 * by each ItemPriceChange in list order. The XML form is handed to the library under the element
 * name "ItemPriceChange".
 */
namespace Pos
{
	[System.Serializable]
	public sealed class ItemPriceChanges : System.Collections.Generic.List<ItemPriceChange>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			int count = reader.ReadInt32();
			// Presizing to the count avoids reallocation; Read appends to the list without
			// clearing existing entries.
			base.Capacity = count;
			for (int i = 0; i < count; i++)
			{
				ItemPriceChange item = reader.ReadObject<ItemPriceChange>();
				base.Add(item);
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(base.Count);
			foreach (ItemPriceChange item in this)
			{
				writer.WriteObject(item);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			reader.ReadObjectListItems("ItemPriceChange", this);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectListItems("ItemPriceChange", this);
		}
	}
}
