/*
 * Keeps Charity objects keyed by integer id and serializes them two ways: to a binary stream as a
 * count followed by key/value pairs, and to XML as Charity items keyed by each charity's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Charities : Dictionary<int, Charity>, ISerialize, IXmlSerialize
	{
		public Charities()
		{
		}

		public Charities(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<Charity>();
				// Dictionary.Add throws on a duplicate key, so a stream that repeats a key fails
				// the read partway.
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var kvp in this)
			{
				var key = kvp.Key;
				writer.WriteInt32(key);
				var value = kvp.Value;
				writer.WriteObject(value);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("Charity", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("Charity", this);
		}
	}
}
