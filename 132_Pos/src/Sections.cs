/*
 * Holds sections keyed by integer id. In binary form it writes a count followed by key/body pairs.
 * In XML it writes Section elements and takes each key from the section's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Sections : Dictionary<int, Section>, ISerialize, IXmlSerialize
	{
		#region Constructors

		public Sections()
			: base()
		{
		}

		/// <summary>
		/// Serialization constructor that lets runtime serialization rebuild the dictionary through
		/// Dictionary's own constructor.
		/// </summary>
		public Sections(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region ISerializable Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				int key = reader.ReadInt32();
				var value = reader.ReadObject<Section>();
				// Add throws on a duplicate key, so a stream that repeats a key stops the read,
				// and earlier entries are kept.
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<int, Section> item in this)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}

		#endregion

		#region IXmlSerializable Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Keys are taken from each section's Id, not from a separately stored key as in the
			// binary form.
			reader.ReadObjectDictionaryItems<int, Section>("Section", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems<int, Section>("Section", this);
		}

		#endregion
	}
}
