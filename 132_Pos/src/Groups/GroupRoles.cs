using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents a collection of roles keyed by role id.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class GroupRoles : Dictionary<int, GroupRole>, ISerialize
	{
		/// <summary>
		/// Creates a new instance of the collection.
		/// </summary>
		public GroupRoles()
		{
		}

		/// <summary>
		/// Deserializes a <see cref="GroupRoles"/> collection.
		/// </summary>
		public GroupRoles(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region ISerialize
		/// <summary>
		/// Entries are int key then GroupRole; the key is not checked against the role's Id, and
		/// duplicate keys make Add throw.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = reader.ReadInt32();
				var value = reader.ReadObject<GroupRole>();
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
