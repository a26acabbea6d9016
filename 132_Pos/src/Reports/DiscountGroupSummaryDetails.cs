/*
 * A dictionary of discount-group rows keyed by string, written as a pair count and then each key
 * followed by its row, in the dictionary's enumeration order. Read uses Add, so a key repeated in
 * the stream throws ArgumentException and a null key throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public sealed class DiscountGroupSummaryDetails : Dictionary<String, DiscountGroupSummaryDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			for (Int32 index = 0; index < count; index++)
			{
				String key = reader.ReadString();
				var item = reader.ReadObject<DiscountGroupSummaryDetail>();
				Add(key, item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of key value pairs
			writer.WriteInt32(Count);

			// Write all key value pairs
			foreach (KeyValuePair<String, DiscountGroupSummaryDetail> pair in this)
			{
				String key = pair.Key;
				writer.WriteString(key);

				DiscountGroupSummaryDetail item = pair.Value;
				writer.WriteObject(item);
			}
		}

		#endregion
	}
}
