/*
 * Serializes a list of terminal status entries as a count followed by each entry, using the
 * null-aware object calls so null entries survive a write and read.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Terminal 
{
	public class TerminalStatusInfos : List<TerminalStatusInfo>, ISerialize
	{
		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			Capacity = count;

			for(int i = 0; i < count; i++)
			{
				TerminalStatusInfo item = reader.ReadObjectNull<TerminalStatusInfo>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach(TerminalStatusInfo item in this)
			{
				writer.WriteObjectNull(item);
			}
		}

		#endregion
	}
}
