/*
 * Keyed collection of kitchen views that serialises itself. The binary form writes the entry count
 * and then each key and view as a pair. The XML form writes KitchenView elements and rebuilds the
 * keys from each view's Id on reading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class KitchenViews : Dictionary<int, KitchenView>, ISerialize, IXmlSerialize
	{
		public KitchenViews() { }
		public KitchenViews(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Adds to any entries already present, and a key read twice makes Dictionary.Add throw.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				int key = reader.ReadInt32();
				var value = reader.ReadObject<KitchenView>();
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var pair in this)
			{
				int key = pair.Key;
				writer.WriteInt32(key);
				var value = pair.Value;
				writer.WriteObject(value);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("KitchenView", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("KitchenView", this);
		}
	}
}
