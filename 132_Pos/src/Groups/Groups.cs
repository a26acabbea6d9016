/*
 * Maps group guids to Group descriptors, stored in binary as a count followed by guid and group
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Dictionary of guids to POS group descriptors.
	/// </summary>
	[Serializable]
	public class Groups : Dictionary<Guid, Group>, ISerialize
	{
		public Groups()
		{
		}

		public Groups(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				var id = reader.ReadGuid();
				var value = reader.ReadObject<Group>();
				// Add throws on a repeated guid; the key comes from the stream rather than the
				// group's own Id, so the two can differ.
				Add(id, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var kvp in this)
			{
				var key = kvp.Key;
				writer.WriteGuid(key);
				var val = kvp.Value;
				writer.WriteObject(val);
			}
		}
		#endregion
	}
}
