/*
 * Serializes a list of terminal status snapshots as an item count followed by each item as an
 * object. Read sets the capacity to that count and then appends the items.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Terminal 
{
	public class GlobalTerminalStatusInfos : List<GlobalTerminalStatusInfo>, ISerialize
	{
		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			Capacity = count;

			for(int i = 0; i < count; i++)
			{
				GlobalTerminalStatusInfo item = reader.ReadObject<GlobalTerminalStatusInfo>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach(GlobalTerminalStatusInfo item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion
	}
}
