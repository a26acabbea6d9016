/*
 * Serializes promotion totals: each PromotionSummaryDetail writes name, count and amount in that
 * order. PromotionSummaryDetails, a dictionary keyed by int, writes its entry count and then each
 * key followed by its detail as a nested object.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	#region PromotionSummaryDetail class

	public class PromotionSummaryDetail : ISerialize
	{
		#region Public Properties

		public string Name	{ get; set; }
		public int Count	{ get; set; }
		public decimal Amount { get; set; }

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
		}

		#endregion
	}

	#endregion
	#region PromotionSummaryDetailCollection class

	public sealed class PromotionSummaryDetails : Dictionary<int, PromotionSummaryDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();

			// Entries are added to the existing dictionary, which is not cleared first; a key
			// already present or repeated in the stream makes Add throw ArgumentException.
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				PromotionSummaryDetail obj = reader.ReadObject<PromotionSummaryDetail>();
				base.Add(key, obj);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (KeyValuePair<int, PromotionSummaryDetail> kvp in this)
			{
				int key = kvp.Key;
				writer.WriteInt32(key);
				PromotionSummaryDetail obj = kvp.Value;
				writer.WriteObject(obj);
			}
		}

		#endregion
	}

	#endregion
}
