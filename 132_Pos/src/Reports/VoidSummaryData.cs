/*
 * Summarizes voids by reason as an int-keyed map of name, count and amount. The report writes its
 * base state and then the map as one nested object. The map writes its entry count and then each
 * key with its VoidSummaryDetail, and Read adds them back in that order.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public class VoidSummaryData : ReportData
	{
		public VoidSummaryDetails Details { set; get; }

		public VoidSummaryData()
		{
			Details = new VoidSummaryDetails();
		}

		/// <summary>
		/// Stores the caller's dictionary itself, not a copy.
		/// </summary>
		public VoidSummaryData(VoidSummaryDetails details)
		{
			Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Details = reader.ReadObject<VoidSummaryDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(Details);
		}
	}

	public class VoidSummaryDetail : ISerialize
	{
		public string VoidReasonName { set; get; }
		public int Count { set; get; }
		public decimal Amount { set; get; }

		void ISerialize.Read(IReader reader)
		{
			VoidReasonName = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(VoidReasonName);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
		}
	}

	/// <summary>
	/// Read appends with Add rather than clearing first, so it expects an empty dictionary. A key
	/// that is already present, or repeated in the stream, throws.
	/// </summary>
	public sealed class VoidSummaryDetails : Dictionary<int, VoidSummaryDetail>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<VoidSummaryDetail>();
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				// Each key goes out just before its value, which is the order Read consumes them
				// in.
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}
	}
}
