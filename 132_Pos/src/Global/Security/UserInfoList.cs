/*
 * A list of users whose binary form is an Int32 count followed by each user as a nested serialized
 * object.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Global.Security
{
	public class UserInfoList : List<UserInfo>, ISerialize
	{
		public UserInfoList()
		{
		}

		public UserInfoList(IEnumerable<UserInfo> userInfos) : base(userInfos)
		{
		}

		void ISerialize.Read(IReader reader)
		{
			// Read appends without clearing, so it expects an empty list. Presetting Capacity to
			// the count avoids regrowth while adding.
			int capacity = reader.ReadInt32();
			Capacity = capacity;
			for (int i = 0; i < capacity; ++i)
			{
				UserInfo userInfo = reader.ReadObject<UserInfo>();
				Add(userInfo);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (UserInfo userInfo in this)
			{
				writer.WriteObject(userInfo);
			}
		}
	}
}
