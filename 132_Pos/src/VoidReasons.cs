/*
 * Keeps void reasons keyed by integer. In binary, they are stored as a count followed by
 * key-object pairs, and in XML as repeated VoidReason elements keyed by each item's Id.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class VoidReasons : Dictionary<int, VoidReason>, ISerialize, IXmlSerialize
	{
		#region Public Properties
		#endregion
		#region Public Methods

		public VoidReasons() { }
		public VoidReasons(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#region ISerialize Members (Public)

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int c = 0; c < count; ++c)
			{
				int k = reader.ReadInt32();
				VoidReason v = reader.ReadObject<VoidReason>();
				// Add throws if the stream holds the same key twice; entries already present are
				// kept, not cleared.
				Add(k, v);
			}
		}
		#endregion
		#region ISerialize Members (Public)

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<int, VoidReason> p in this)
			{
				int k = p.Key;
				writer.WriteInt32(k);
				VoidReason v = p.Value;
				writer.WriteObject(v);
			}
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// The lambda takes each entry's key from its Id, so XML keys follow the item's Id
			// while binary keys are whatever was written.
			reader.ReadObjectDictionaryItems<int, VoidReason>("VoidReason", k => k.Id, this);
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems<int, VoidReason>("VoidReason", this);
		}
		#endregion

		#endregion
	}
}
