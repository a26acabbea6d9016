/*
 * A dictionary of discount rows keyed by Int32, written as a pair count followed by each key and
 * its row. Read calls Add for every pair, so a key that appears twice in the stream throws
 * ArgumentException. A count of zero yields an empty dictionary.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public sealed class DiscountSummaryDetails : Dictionary<Int32, DiscountSummaryDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			for (Int32 index = 0; index < count; index++)
			{
				Int32 key = reader.ReadInt32();
				var item = reader.ReadObject<DiscountSummaryDetail>();
				Add(key, item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of key value pairs
			writer.WriteInt32(Count);

			// Write all key value pairs
			foreach (KeyValuePair<Int32, DiscountSummaryDetail> pair in this)
			{
				Int32 key = pair.Key;
				writer.WriteInt32(key);

				DiscountSummaryDetail item = pair.Value;
				writer.WriteObject(item);
			}
		}

		#endregion
	}
}
