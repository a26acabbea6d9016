/*
 * Stores a list of HistoricalSkimNotification as a leading count plus each notification as an
 * object. Read rebuilds exactly that many entries.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
	public sealed class HistoricalSkimNotifications : List<HistoricalSkimNotification>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			this.Capacity = count;

			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<HistoricalSkimNotification>();
				this.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}
	}
}
