/*
 * Keeps DepositType objects keyed by integer id and serializes them to binary as a count followed
 * by key/value pairs, or to XML as DepositType items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class DepositTypes : Dictionary<int, DepositType>, ISerialize, IXmlSerialize
	{
		public DepositTypes()
		{
		}

		public DepositTypes(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<DepositType>();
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

		/// <summary>
		/// XML takes each key from the DepositType's Id, while binary writes the key separately
		/// from the value, so the two keys should agree.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("DepositType", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("DepositType", this);
		}
	}
}
