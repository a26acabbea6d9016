using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents a collection of locations that a user also has access to.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class UserLocations : List<UserLocation>, ISerialize
	{
		#region ISerialize
		/// <summary>
		/// Items are read after the count; setting Capacity expects the list to be empty.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			Capacity = count;
			for (var i = 0; i < count; i++)
			{
				var userGroup = reader.ReadObject<UserLocation>();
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
