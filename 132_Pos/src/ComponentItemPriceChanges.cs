/*
 * Holds the ordered list of component item price changes that a ComponentPriceChange owns, and
 * serializes it in binary and XML. The binary form is an Int32 count followed by that many
 * objects. The XML form is handed to the library's reader and writer under the element name
 * "ComponentItemPriceChange".
 */
namespace Pos
{
	[System.Serializable]
	public sealed class ComponentItemPriceChanges : System.Collections.Generic.List<ComponentItemPriceChange>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			int count = reader.ReadInt32();
			// Sizing the list to the stored count before the loop avoids regrowth while items are
			// appended; a negative count makes List throw.
			base.Capacity = count;
			for (int i = 0; i < count; i++)
			{
				ComponentItemPriceChange item = reader.ReadObject<ComponentItemPriceChange>();
				base.Add(item);
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(base.Count);
			foreach (ComponentItemPriceChange item in this)
			{
				writer.WriteObject(item);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			reader.ReadObjectListItems("ComponentItemPriceChange", this);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectListItems("ComponentItemPriceChange", this);
		}
	}

}
