/*
 * Writes a list of HistoricalSkimEvent as a count followed by each event. Read restores that many
 * events in their stored order.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
	public sealed class HistoricalSkimEvents : List<HistoricalSkimEvent>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			this.Capacity = count;

			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<HistoricalSkimEvent>();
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
