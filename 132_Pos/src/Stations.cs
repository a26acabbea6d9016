/*
 * Holds stations keyed by integer id. In binary form it writes a count followed by key/body pairs.
 * In XML it writes Station elements and takes each key from the station's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Stations : Dictionary<int, Station>, ISerialize, IXmlSerialize
	{
		#region Constructors

		public Stations()
			: base()
		{
		}

		/// <summary>
		/// Serialization constructor that lets runtime serialization rebuild the dictionary through
		/// Dictionary's own constructor.
		/// </summary>
		public Stations(SerializationInfo info, StreamingContext context)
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
				var value = reader.ReadObject<Station>();
				// Add throws on a duplicate key, so a stream that repeats a key stops the read,
				// and earlier entries are kept.
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<int, Station> item in this)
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
			// Keys are taken from each station's Id, not from a separately stored key as in the
			// binary form.
			reader.ReadObjectDictionaryItems<int, Station>("Station", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems<int, Station>("Station", this);
		}

		#endregion
	}
}
