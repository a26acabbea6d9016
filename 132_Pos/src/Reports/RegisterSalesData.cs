/*
 * Gathers register sales totals for a report: RegisterSalesData extends ReportData with six
 * dictionaries, one of SummaryRecord values keyed by SummaryType and five of SalesRecord values
 * keyed by int or, for taxes, by string. After the base data, Write emits each dictionary in a
 * fixed sequence as a count followed by key and nested object pairs, and Read consumes them in the
 * same sequence into new dictionaries. SalesRecord serializes an id string, a total and its own
 * count-prefixed dictionary of RecordDayPart values. Nothing marks where one section ends, so
 * section order and key types must match exactly.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class RegisterSalesData : ReportData
	{
		#region Public Properties

		public Dictionary<SummaryType, SummaryRecord> Summaries { get; set; }
		public Dictionary<int, SalesRecord> RevenueCenters { get; set; }
		public Dictionary<int, SalesRecord> Discounts { get; set; }
		public Dictionary<int, SalesRecord> Employees { get; set; }
		public Dictionary<int, SalesRecord> Tenders { get; set; }
		public Dictionary<string, SalesRecord> Taxes { get; set; }

		#endregion
		#region Constructors

		/// <summary>
		/// All six dictionaries start empty so Write can enumerate each one on a freshly built
		/// instance.
		/// </summary>
		public RegisterSalesData()
			: base()
		{
			Summaries = new Dictionary<SummaryType, SummaryRecord>();
			RevenueCenters = new Dictionary<int, SalesRecord>();
			Discounts = new Dictionary<int, SalesRecord>();
			Employees = new Dictionary<int, SalesRecord>();
			Tenders = new Dictionary<int, SalesRecord>();
			Taxes = new Dictionary<string, SalesRecord>();
		}

		#endregion
		#region ISerialize Members

		protected override void Read(IReader reader)
		{
			// Section order after the base data is Summaries, RevenueCenters, Discounts,
			// Employees, Tenders, Taxes; Write uses the same order, and moving one section shifts
			// every later read.
			base.Read(reader);

			//Summaries
			int lengthSummaries = reader.ReadInt32();
			Summaries = new Dictionary<SummaryType, SummaryRecord>(lengthSummaries);
			for (int i = 0; i < lengthSummaries; i++)
			{
				// SummaryType keys travel as Int32 and are cast back here; the cast does not check
				// the number, so any value read becomes a SummaryType.
				SummaryType key = (SummaryType) reader.ReadInt32();
				SummaryRecord summaryRecord = reader.ReadObject<SummaryRecord>();

				Summaries.Add(key, summaryRecord);
			}

			//RevenueCenters
			int lengthRevenueCenters = reader.ReadInt32();
			RevenueCenters = new Dictionary<int, SalesRecord>(lengthRevenueCenters);
			for (int i = 0; i < lengthRevenueCenters; i++)
			{
				int key = reader.ReadInt32();
				SalesRecord record = reader.ReadObject<SalesRecord>();
				RevenueCenters.Add(key, record);
			}

			//Discounts
			int lengthDiscounts = reader.ReadInt32();
			Discounts = new Dictionary<int, SalesRecord>(lengthDiscounts);
			for (int i = 0; i < lengthDiscounts; i++)
			{
				int key = reader.ReadInt32();
				SalesRecord record = reader.ReadObject<SalesRecord>();
				Discounts.Add(key, record);
			}

			//Employees
			int lengthEmployees = reader.ReadInt32();
			Employees = new Dictionary<int, SalesRecord>(lengthEmployees);
			for (int i = 0; i < lengthEmployees; i++)
			{
				int key = reader.ReadInt32();
				SalesRecord record = reader.ReadObject<SalesRecord>();
				Employees.Add(key, record);
			}

			//Tenders
			int lengthTenders = reader.ReadInt32();
			Tenders = new Dictionary<int, SalesRecord>(lengthTenders);
			for (int i = 0; i < lengthTenders; i++)
			{
				int key = reader.ReadInt32();
				SalesRecord record = reader.ReadObject<SalesRecord>();
				Tenders.Add(key, record);
			}

			//Taxes
			int lengthTaxes = reader.ReadInt32();
			Taxes = new Dictionary<string, SalesRecord>(lengthTaxes);
			for (int i = 0; i < lengthTaxes; i++)
			{
				// Tax keys are strings, so this section reads each key with ReadString instead of
				// ReadInt32.
				string key = reader.ReadString();
				SalesRecord record = reader.ReadObject<SalesRecord>();
				Taxes.Add(key, record);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			//Summaries
			writer.WriteInt32(Summaries.Count);
			foreach (KeyValuePair<SummaryType, SummaryRecord> kvp in Summaries)
			{
				SummaryType id = kvp.Key;
				writer.WriteInt32((int) id);
				SummaryRecord record = kvp.Value;
				writer.WriteObject(record);
			}

			//RevenueCenters
			writer.WriteInt32(RevenueCenters.Count);
			// Revenue centers 3 and 7 produce 2, 3, its record, 7, its record; the order the pairs
			// come out in doesn't matter because each key travels with its record.
			foreach (KeyValuePair<int, SalesRecord> kvp in RevenueCenters)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				SalesRecord record = kvp.Value;
				writer.WriteObject(record);
			}

			//Discounts
			writer.WriteInt32(Discounts.Count);
			foreach (KeyValuePair<int, SalesRecord> kvp in Discounts)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				SalesRecord record = kvp.Value;
				writer.WriteObject(record);
			}

			//Employees
			writer.WriteInt32(Employees.Count);
			foreach (KeyValuePair<int, SalesRecord> kvp in Employees)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				SalesRecord record = kvp.Value;
				writer.WriteObject(record);
			}

			//Tenders
			writer.WriteInt32(Tenders.Count);
			foreach (KeyValuePair<int, SalesRecord> kvp in Tenders)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				SalesRecord record = kvp.Value;
				writer.WriteObject(record);
			}

			//Taxes
			writer.WriteInt32(Taxes.Count);
			foreach (KeyValuePair<string, SalesRecord> kvp in Taxes)
			{
				string id = kvp.Key;
				writer.WriteString(id);
				SalesRecord record = kvp.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}

	/// <summary>
	/// One row of register sales figures, used as the value in five of RegisterSalesData's
	/// dictionaries.
	/// </summary>
	public class SalesRecord : ISerialize
	{
		#region Public Properties

		public string Id { get; set; }
		public decimal Total { get; set; }
		public Dictionary<int, RecordDayPart> DayParts { get; set; }

		#endregion
		#region Constructors

		/// <summary>
		/// Leaves Id and DayParts unassigned; Read sets both, so this form fits deserialization.
		/// </summary>
		public SalesRecord()
		{
		}

		/// <summary>
		/// Delegates to the string form, so an id of 42 is stored as "42" and DayParts starts
		/// empty.
		/// </summary>
		public SalesRecord(int id)
			: this(id.ToString())
		{
		}

		public SalesRecord(string id)
		{
			Id = id;
			DayParts = new Dictionary<int, RecordDayPart>();
		}

		#endregion
		#region ISerialize Members

		/// <summary>
		/// Reads Id, Total, then the day-part count and key-object pairs; the Id is always a string
		/// in the stream, even when the record was built from an int.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadString();
			Total = reader.ReadDecimal();

			int length = reader.ReadInt32();
			// Replaces DayParts with a new dictionary sized from the count; a repeated key makes
			// Add throw ArgumentException.
			DayParts = new Dictionary<int, RecordDayPart>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				RecordDayPart record = reader.ReadObject<RecordDayPart>();
				DayParts.Add(key, record);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Id);
			writer.WriteDecimal(Total);

			writer.WriteInt32(DayParts.Count);
			foreach (KeyValuePair<int, RecordDayPart> kvp in DayParts)
			{
				int id = kvp.Key;
				writer.WriteInt32(id);
				RecordDayPart record = kvp.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}
}
