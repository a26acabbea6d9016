/*
 * List of user groups stored in binary as a count followed by each group, so reading restores the
 * written order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Groups;


namespace Pos.Groups
{
	/// <summary>
	/// Represents a collection of user groups.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class UserGroups : List<UserGroup>, ISerialize
	{
		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Capacity is preset from the stored count; it throws if count is negative or below
			// the items the list already holds.
			Capacity = count;
			for (var i = 0; i < count; i++)
			{
				var userGroup = reader.ReadObject<UserGroup>();
				Add(userGroup);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var userGroup in this)
			{
				writer.WriteObject(userGroup);
			}
		}
		#endregion
	}
}
