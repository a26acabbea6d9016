/*
 * Groups labor settings: break, overtime and scheduling sub-options, pay period type, print flags,
 * a basis date, and export strings. The constructor sets defaults. The binary Read and Write keep
 * one fixed field order, while the XML methods read each named element and fall back to a default
 * when it is absent. The nested options objects are written as child objects in both formats.
 */
using System;
using Syrator.Foundation;
using Pos.Labor;

namespace Pos
{
	[Serializable]
	public class LaborOptions: ISerialize, IXmlSerialize
	{
		/// <summary>
		/// In the binary form this is stored as a nullable date. A null read back becomes
		/// DateTime.MinValue, which is also the XML default. That is not the same as the date the
		/// constructor sets.
		/// </summary>
		[SerializeNull]
		[XmlSerializeDate]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime BiWeeklyFirstWeekBasisDate { get; set; }
		public BreakOptions Breaks { get; set; }
		[XmlSerializeDefault("true")]
		public bool Enabled { get; set; }
		public OvertimeOptions Overtime { get; set; }

		public PayPeriodType PayPeriodType { get; set; }
		[XmlSerializeDefault("true")]
		public bool PrintClockIn { get; set; }
		[XmlSerializeDefault("false")]
		public bool PrintShiftEdits { get; set; }

		/// <summary>
		/// These strings go through the null-aware binary calls, so a null survives a round trip.
		/// </summary>
		[SerializeNull] public string CompanyCode { get; set; }
		[SerializeNull] public string ExportFileName { get; set; }
		[SerializeNull] public string RegularTimeEarningsCode { get; set; }
		[SerializeNull] public string OvertimeEarningsCode { get; set; }
		[SerializeNull] public string DoubletimeEarningsCode { get; set; }
		[SerializeNull] public string TipsEarningsCode { get; set; }

		public SchedulingOptions Scheduling { get; set; }

		/// <summary>
		/// The XML Read uses the current Breaks, Overtime and Scheduling objects as fallbacks, so
		/// they must exist before Read runs.
		/// </summary>
		public LaborOptions()
		{
			Breaks = new BreakOptions();
			Enabled = true;
			Overtime = new OvertimeOptions();
			PayPeriodType = PayPeriodType.BiWeekly;
			BiWeeklyFirstWeekBasisDate = new DateTime(2012, 1, 1);
			PrintClockIn = true;
			PrintShiftEdits = false;
			Scheduling = new SchedulingOptions();
		}

		#region ISerialize implementation

		void ISerialize.Read(IReader reader)
		{
			// A stored null maps to MinValue rather than to the constructor default.
			BiWeeklyFirstWeekBasisDate = reader.ReadDateTimeNull() ?? DateTime.MinValue;
			Breaks = reader.ReadObject<BreakOptions>();
			Enabled = reader.ReadBoolean();
			Overtime = reader.ReadObject<OvertimeOptions>();
			// PayPeriodType takes one byte, so its enum values must fit in 0–255.
			PayPeriodType = (PayPeriodType)reader.ReadByte();
			PrintClockIn = reader.ReadBoolean();
			PrintShiftEdits = reader.ReadBoolean();
			CompanyCode = reader.ReadStringNull();
			ExportFileName = reader.ReadStringNull();
			RegularTimeEarningsCode = reader.ReadStringNull();
			OvertimeEarningsCode = reader.ReadStringNull();
			DoubletimeEarningsCode = reader.ReadStringNull();
			TipsEarningsCode = reader.ReadStringNull();
			Scheduling = reader.ReadObject<SchedulingOptions>();
		}

		void ISerialize.Write(IWriter writer)
		{
			// The field order here must match the binary Read exactly. A new field has to go in at
			// the same position in both methods, or every later field will be read wrongly.
			writer.WriteDateTimeNull(BiWeeklyFirstWeekBasisDate);
			writer.WriteObject(Breaks);
			writer.WriteBoolean(Enabled);
			writer.WriteObject(Overtime);
			writer.WriteByte((byte)PayPeriodType);
			writer.WriteBoolean(PrintClockIn);
			writer.WriteBoolean(PrintShiftEdits);
			writer.WriteStringNull(CompanyCode);
			writer.WriteStringNull(ExportFileName);
			writer.WriteStringNull(RegularTimeEarningsCode);
			writer.WriteStringNull(OvertimeEarningsCode);
			writer.WriteStringNull(DoubletimeEarningsCode);
			writer.WriteStringNull(TipsEarningsCode);
			writer.WriteObject(Scheduling);
		}

		#endregion

		#region IXmlSerialize implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Enabled, PrintClockIn and PrintShiftEdits fall back to fixed literals that match
			// their XmlSerializeDefault attributes. The other fields fall back to their current
			// values.
			BiWeeklyFirstWeekBasisDate = reader.ReadDate("BiWeeklyFirstWeekBasisDate", DateTime.MinValue);
			Breaks = reader.ReadObject<BreakOptions>("Breaks", Breaks);
			Enabled = reader.ReadBoolean("Enabled", true);
			Overtime = reader.ReadObject<OvertimeOptions>("Overtime", Overtime);
			PayPeriodType = reader.ReadEnum<PayPeriodType>("PayPeriodType", PayPeriodType);
			PrintClockIn = reader.ReadBoolean("PrintClockIn", true);
			PrintShiftEdits = reader.ReadBoolean("PrintShiftEdits", false);
			CompanyCode = reader.ReadString("CompanyCode", CompanyCode);
			ExportFileName = reader.ReadString("ExportFileName", ExportFileName);
			RegularTimeEarningsCode = reader.ReadString("RegularTimeEarningsCode", RegularTimeEarningsCode);
			OvertimeEarningsCode = reader.ReadString("OvertimeEarningsCode", OvertimeEarningsCode);
			DoubletimeEarningsCode = reader.ReadString("DoubletimeEarningsCode", DoubletimeEarningsCode);
			TipsEarningsCode = reader.ReadString("TipsEarningsCode", TipsEarningsCode);
			Scheduling = reader.ReadObject<SchedulingOptions>("Scheduling", Scheduling);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			// The defaults passed here match the ones the XML Read uses for the same elements.
			writer.WriteDate("BiWeeklyFirstWeekBasisDate", BiWeeklyFirstWeekBasisDate, DateTime.MinValue);
			writer.WriteObject("Breaks", Breaks);
			writer.WriteBoolean("Enabled", Enabled, true);
			writer.WriteObject("Overtime", Overtime);
			writer.WriteEnum("PayPeriodType", PayPeriodType);
			writer.WriteBoolean("PrintClockIn", PrintClockIn, true);
			writer.WriteBoolean("PrintShiftEdits", PrintShiftEdits, false);
			writer.WriteString("CompanyCode", CompanyCode);
			writer.WriteString("ExportFileName", ExportFileName);
			writer.WriteString("RegularTimeEarningsCode", RegularTimeEarningsCode);
			writer.WriteString("OvertimeEarningsCode", OvertimeEarningsCode);
			writer.WriteString("DoubletimeEarningsCode", DoubletimeEarningsCode);
			writer.WriteString("TipsEarningsCode", TipsEarningsCode);
			writer.WriteObject("Scheduling", Scheduling);
		}

		#endregion
	}
}
