/*
 * Top-level map from an integer key to a PriceChange. In binary it is an Int32 count, then each
 * key followed by its PriceChange. In XML each entry is written as "PriceChange", and on read it
 * is keyed by the object's Id, the key that the XmlSerializeKey attribute names.
 */
namespace Pos
{
	[System.Serializable]
	[Syrator.Foundation.XmlSerializeKey("Id")]
	public class PriceChanges : System.Collections.Generic.Dictionary<int, PriceChange>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int key = reader.ReadInt32();
				PriceChange value = reader.ReadObject<PriceChange>();
				// Dictionary.Add throws ArgumentException on a key that is already present,
				// whether it repeats in the stream or was left from before the read.
				base.Add(key, value);
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(base.Count);
			foreach (System.Collections.Generic.KeyValuePair<int, PriceChange> item in this)
			{
				int key = item.Key;
				writer.WriteInt32(key);
				PriceChange value = item.Value;
				writer.WriteObject(value);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("PriceChange", (PriceChange k) => k.Id, this);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("PriceChange", this);
		}
	}
}
