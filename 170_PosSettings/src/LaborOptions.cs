/*
 * Holds the labor settings: the export file and earnings codes, the pay period, print flags, and
 * the nested break, overtime and scheduling option objects. Setters go through SetProperty, while
 * Read assigns the fields directly after the base owned fields. Read and Write must stay in the
 * same alphabetical field order, and each nested object is handed to its own ReadObject or
 * WriteObject.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Labor export, pay period, breaks, overtime and scheduling rules.
	/// </summary>
	[DataContract]
	public class LaborOptions : OwnedSettingsObject
	{
		/// <summary>
		/// A nullable date, carried by the DateTimeNull pair so that an unset value round-trips as
		/// null.
		/// </summary>
		private DateTime? _biweeklyFirstWeekBasisDate;
		/// <summary>
		/// Breaks, Overtime and Scheduling start as fresh instances, so a new LaborOptions always
		/// has the three nested objects. Read replaces each one with a newly read instance.
		/// </summary>
		private BreakOptions _breaks = new BreakOptions();
		private string _companyCode;
		/// <summary>
		/// The four earnings codes and the company code are free strings that may be null. Nothing
		/// here checks their content.
		/// </summary>
		private string _doubleTimeEarningsCode;
		private string _exportFileName;
		private bool _isEnabled;
		private OvertimeOptions _overtime = new OvertimeOptions();
		private string _overtimeEarningsCode;
		private PayPeriodType _payPeriodType;
		private bool _printClockIn;
		private bool _printShiftEdits;
		private string _regularTimeEarningsCode;
		private SchedulingOptions _scheduling = new SchedulingOptions();
		private string _tipsEarningsCode;

		[DataMember]
		public DateTime? BiweeklyFirstWeekBasisDate
		{
			get { return _biweeklyFirstWeekBasisDate; }
			set { SetProperty(ref _biweeklyFirstWeekBasisDate, value); }
		}

		[DataMember]
		public BreakOptions Breaks
		{
			get { return _breaks; }
			set { SetProperty(ref _breaks, value); }
		}

		[DataMember]
		public string CompanyCode
		{
			get { return _companyCode; }
			set { SetProperty(ref _companyCode, value); }
		}

		[DataMember]
		public string DoubleTimeEarningsCode
		{
			get { return _doubleTimeEarningsCode; }
			set { SetProperty(ref _doubleTimeEarningsCode, value); }
		}

		[DataMember]
		public string ExportFileName
		{
			get { return _exportFileName; }
			set { SetProperty(ref _exportFileName, value); }
		}

		[DataMember]
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value); }
		}

		[DataMember]
		public OvertimeOptions Overtime
		{
			get { return _overtime; }
			set { SetProperty(ref _overtime, value); }
		}

		[DataMember]
		public string OvertimeEarningsCode
		{
			get { return _overtimeEarningsCode; }
			set { SetProperty(ref _overtimeEarningsCode, value); }
		}

		[DataMember]
		public PayPeriodType PayPeriodType
		{
			get { return _payPeriodType; }
			set { SetProperty(ref _payPeriodType, value); }
		}

		[DataMember]
		public bool PrintClockIn
		{
			get { return _printClockIn; }
			set { SetProperty(ref _printClockIn, value); }
		}

		[DataMember]
		public bool PrintShiftEdits
		{
			get { return _printShiftEdits; }
			set { SetProperty(ref _printShiftEdits, value); }
		}

		[DataMember]
		public string RegularTimeEarningsCode
		{
			get { return _regularTimeEarningsCode; }
			set { SetProperty(ref _regularTimeEarningsCode, value); }
		}

		[DataMember]
		public SchedulingOptions Scheduling
		{
			get { return _scheduling; }
			set { SetProperty(ref _scheduling, value); }
		}

		[DataMember]
		public string TipsEarningsCode
		{
			get { return _tipsEarningsCode; }
			set { SetProperty(ref _tipsEarningsCode, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_biweeklyFirstWeekBasisDate = reader.ReadDateTimeNull();
			// Nested objects use ReadObject and WriteObject, not the Null variants used for the
			// strings and the date. Each pair must match, and these three are kept non-null by the
			// initializers above.
			_breaks = reader.ReadObject<BreakOptions>();
			_companyCode = reader.ReadStringNull();
			_doubleTimeEarningsCode = reader.ReadStringNull();
			_exportFileName = reader.ReadStringNull();
			_isEnabled = reader.ReadBoolean();
			_overtime = reader.ReadObject<OvertimeOptions>();
			_overtimeEarningsCode = reader.ReadStringNull();
			// The pay period type is one byte, cast back without checking that it is a defined
			// value. Its values must fit in 0 to 255.
			_payPeriodType = (PayPeriodType)reader.ReadByte();
			_printClockIn = reader.ReadBoolean();
			_printShiftEdits = reader.ReadBoolean();
			_regularTimeEarningsCode = reader.ReadStringNull();
			_scheduling = reader.ReadObject<SchedulingOptions>();
			_tipsEarningsCode = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Written in the same order Read expects. Moving or inserting a field on only one side
			// would shift every later field, so, for example, a string would be read where a
			// boolean was written.
			writer.WriteDateTimeNull(_biweeklyFirstWeekBasisDate);
			writer.WriteObject(_breaks);
			writer.WriteStringNull(_companyCode);
			writer.WriteStringNull(_doubleTimeEarningsCode);
			writer.WriteStringNull(_exportFileName);
			writer.WriteBoolean(_isEnabled);
			writer.WriteObject(_overtime);
			writer.WriteStringNull(_overtimeEarningsCode);
			// Truncated to a byte, to match the ReadByte cast in Read.
			writer.WriteByte((byte)_payPeriodType);
			writer.WriteBoolean(_printClockIn);
			writer.WriteBoolean(_printShiftEdits);
			writer.WriteStringNull(_regularTimeEarningsCode);
			writer.WriteObject(_scheduling);
			writer.WriteStringNull(_tipsEarningsCode);
		}
	}
}
