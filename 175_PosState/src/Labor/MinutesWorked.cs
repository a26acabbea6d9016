/*
 * Keeps a total minute count and a map of minutes keyed by a decimal factor, and moves both
 * through a binary stream in a fixed order: total, entry count, then each key and value pair.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Labor 
{
	public class MinutesWorked : ISerialize
	{
		public int Total { get; set; }
		public Dictionary<decimal, int> MinutesByFactor { get; set; }

		public MinutesWorked()
		{
			MinutesByFactor = new Dictionary<decimal, int>();
		}

		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			Total = reader.ReadInt32();

			var count = reader.ReadInt32();
			// Read replaces the dictionary instead of merging into it, and a duplicate key in the
			// stream makes Add throw.
			MinutesByFactor = new Dictionary<decimal, int>();
			for(var i = 0; i < count; i++)
			{
				var key = reader.ReadDecimal();
				var value = reader.ReadInt32();
				MinutesByFactor.Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Total);
			writer.WriteInt32(MinutesByFactor.Count);
			foreach(var item in MinutesByFactor)
			{
				var key = item.Key;
				writer.WriteDecimal(key);
				var value = item.Value;
				writer.WriteInt32(value);
			}
		}

		#endregion
	}
}
