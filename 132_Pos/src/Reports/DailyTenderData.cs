/*
 * Carries one report's per-tender totals as a list of DailyTenderDetail records. DailyTenderData
 * writes its base state and then the list as one nested object. The list writes a count followed
 * by each record, and Read takes them back in the same order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json.Linq;

namespace Pos.Reports
{
	public class DailyTenderData : ReportData
	{
		public DailyTenderDetails Details { get; set; }

		public DailyTenderData()
		{
			Details = new DailyTenderDetails();
		}

		/// <summary>
		/// Keeps the caller's list itself rather than a copy, so later changes to that list show up
		/// in this report.
		/// </summary>
		public DailyTenderData(DailyTenderDetails details)
		{
			Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Details = reader.ReadObject<DailyTenderDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(Details);
		}
	}

	public class DailyTenderDetail : ISerialize
	{
		public int TenderId { get; set; }
		public string TenderName { get; set; }
		public TenderType TenderType { get; set; }
		public int Count { get; set; }
		public decimal Amount { get; set; }
		public decimal TipAmount { get; set; }
		public decimal Change { get; set; }

		void ISerialize.Read(IReader reader)
		{
			TenderId = reader.ReadInt32();
			TenderName = reader.ReadString();
			// The enum travels as a single signed byte, so every TenderType value must lie between
			// −128 and 127 to survive a round trip.
			TenderType = (TenderType)reader.ReadSByte();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
			TipAmount = reader.ReadDecimal();
			Change = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(TenderId);
			writer.WriteString(TenderName);
			writer.WriteSByte((sbyte)TenderType);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
			writer.WriteDecimal(TipAmount);
			writer.WriteDecimal(Change);
		}
	}

	public sealed class DailyTenderDetails : List<DailyTenderDetail>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			// The leading count both sizes the backing array and bounds the loop. Records are
			// appended with Add, so Read expects to start from an empty list.
			var capacity = reader.ReadInt32();
			Capacity = capacity;
			for (var i = 0; i < capacity; i++)
			{
				var item = reader.ReadObject<DailyTenderDetail>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Writes the count before the items, which is exactly what Read consumes first.
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}
	}
}
