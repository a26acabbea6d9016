/*
 * Keeps Brand objects keyed by an int. The binary form is a count followed by key and object
 * pairs. The XML form is a set of Brand elements, and each element's key is taken from that
 * Brand's Id rather than stored separately.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Brands : System.Collections.Generic.Dictionary<int, Brand>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		public Brands()
		{
		}

		/// <summary>
		/// Passes runtime serialization data to the base Dictionary so its entries can be restored.
		/// </summary>
		public Brands(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var k = reader.ReadInt32();
				// The key is read before its object, matching Write, and base.Add throws if the
				// stream repeats a key.
				base.Add(k, reader.ReadObject<Brand>());
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteInt32(item.Key);
				writer.WriteObject(item.Value);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			// The selector derives each dictionary key from the Brand's Id, so the XML carries no
			// separate key.
			reader.ReadObjectDictionaryItems<int, Brand>("Brand", new Func<Brand, int>(k => k.Id), this, default(XmlReadListOptions));
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("Brand", (System.Collections.Generic.IDictionary<int, Brand>)this);
		}
	}
}
