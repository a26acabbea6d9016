/*
 * Keeps video groups keyed by integer. In binary, they are stored as a count followed by
 * key-object pairs, and in XML as repeated VideoGroup elements. The class also hands out the next
 * free routing override id across all groups.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class VideoGroups : Dictionary<int, VideoGroup>, ISerialize, IXmlSerialize
	{
		#region Public Properties
		#endregion
		#region Public Methods

		public VideoGroups() { }
		public VideoGroups(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public int GetNextItemRoutingOverrideId()
		{
			// Flattens the overrides of every group and adds one to the largest Id. With no
			// overrides the result is 1; with ids 2, 5 and 3 it is 6.
			List<int> items = Values.SelectMany(i => i.Overrides).Select(i => i.Id).ToList();
			return (items.Count == 0 ? 0 : items.Max()) + 1;
		}

		#region ISerialize Members (Public)

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int c = 0; c < count; ++c)
			{
				int k = reader.ReadInt32();
				VideoGroup v = reader.ReadObject<VideoGroup>();
				// Add throws on a repeated key, and entries already present are not cleared before
				// reading.
				Add(k, v);
			}
		}
		#endregion
		#region ISerialize Members (Public)

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<int, VideoGroup> p in this)
			{
				int k = p.Key;
				writer.WriteInt32(k);
				VideoGroup v = p.Value;
				writer.WriteObject(v);
			}
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Keys come from each group's Id rather than from a separately stored key as in
			// binary.
			reader.ReadObjectDictionaryItems<int, VideoGroup>("VideoGroup", k => k.Id, this);
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems<int, VideoGroup>("VideoGroup", this);
		}
		#endregion

		#endregion
	}
}
