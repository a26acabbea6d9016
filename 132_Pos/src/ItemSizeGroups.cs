/*
 * Maps integer keys to ItemSizeGroup objects. In binary it is an Int32 count, then for each entry
 * the key followed by the group. In XML each group is written as "ItemSizeGroup", and on read each
 * group is keyed by its own Id.
 */
namespace Pos
{
	[System.Serializable]
	[Syrator.Foundation.XmlSerializeKey("Id")]
	public class ItemSizeGroups : System.Collections.Generic.Dictionary<int, ItemSizeGroup>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// Binary keys are stored apart from the group, so a key need not match the group's
				// Id; the XML read always uses the Id.
				int key = reader.ReadInt32();
				ItemSizeGroup value = reader.ReadObject<ItemSizeGroup>();
				// Dictionary.Add throws ArgumentException on a repeated key, including a key that
				// was already present before the read.
				base.Add(key, value);
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(base.Count);
			foreach (System.Collections.Generic.KeyValuePair<int, ItemSizeGroup> item in this)
			{
				int key = item.Key;
				writer.WriteInt32(key);
				ItemSizeGroup value = item.Value;
				writer.WriteObject(value);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("ItemSizeGroup", (ItemSizeGroup k) => k.Id, this);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("ItemSizeGroup", this);
		}
	}
}
