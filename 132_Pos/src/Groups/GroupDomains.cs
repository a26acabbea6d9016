/*
 * Dictionary of group domains keyed by integer id, stored in binary as a count followed by id and
 * domain pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Collection of GroupDomains which describes the domains that the Online Ordering app is mapped to.
	/// </summary>
	[Serializable]
	public class GroupDomains : Dictionary<int, GroupDomain>, ISerialize
	{
		public GroupDomains()
		{
		}

		public GroupDomains(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = reader.ReadInt32();
				var value = reader.ReadObject<GroupDomain>();
				// Add throws if the stream repeats an id, and entries go on top of anything
				// already in the dictionary, since nothing is cleared first.
				Add(id, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var kvp in this)
			{
				int key = kvp.Key;
				writer.WriteInt32(key);
				var val = kvp.Value;
				writer.WriteObject(val);
			}
		}
		#endregion
	}
}
