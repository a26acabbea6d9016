/*
 * Holds one printer message as a named settings object: the text and its layout, optional day,
 * date, time and subtotal bounds, limit flags, four child lists of destinations, items, printers
 * and sections, and a terminal type set. Read overwrites each backing field directly, bypassing
 * the property setters, and Write emits the same fields in the same order, so the two methods must
 * change together. The four lists hold child settings objects written through WriteObjectList, so
 * each child type lays out its own fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A message printed on chits or receipts, and when.
	/// </summary>
	[DataContract]
	public class PrinterMessage : NamedSettingsObject
	{
		/// <summary>
		/// Alignment is the one enum stored as a full Int32 rather than a byte. Its cast must
		/// therefore stay int in Write and its read must stay ReadInt32 in Read.
		/// </summary>
		private HorizontalAlignment _alignment;
		private Days? _days;
		private DateTime? _endDate;
		private TimeSpan? _endTime;
		private bool _enforceDateRange;
		private bool _enforceDays;
		private bool _enforceSubtotal;
		private bool _enforceTimeRange;
		/// <summary>
		/// Frequency and Priority are plain integers stored as given, so any Int32 value, negative
		/// included, round-trips unchanged.
		/// </summary>
		private int _frequency;
		private bool _isActive;
		/// <summary>
		/// Each of the five Limit flags is stored independently of the lists and the terminal type
		/// value, so a flag can be true while its list is empty, and that state is written and read
		/// back as is.
		/// </summary>
		private bool _limitDestinations;
		private bool _limitItems;
		private bool _limitPrinters;
		private bool _limitSections;
		private bool _limitTerminals;
		/// <summary>
		/// MaximumSubtotal and MinimumSubtotal are nullable decimals kept apart from
		/// EnforceSubtotal. A bound can be null while the flag is true, or set while it is false,
		/// and nothing here keeps the minimum below the maximum.
		/// </summary>
		private decimal? _maximumSubtotal;
		private string _message;
		private SurchargeMethod _method;
		private decimal? _minimumSubtotal;
		private PrinterMessagePosition _position;
		private bool _printOnChits;
		private bool _printOnReceipts;
		private int _priority;
		private DateTime? _startDate;
		private TimeSpan? _startTime;
		/// <summary>
		/// All four lists start empty on construction and are replaced wholesale by Read, so a
		/// reference held from before a Read still points at the old list.
		/// </summary>
		private List<PrinterMessageDestination> _validDestinations = new List<PrinterMessageDestination>();
		private List<PrinterMessageItem> _validItems = new List<PrinterMessageItem>();
		private List<PrinterMessagePrinter> _validPrinters = new List<PrinterMessagePrinter>();
		private List<PrinterMessageSection> _validSections = new List<PrinterMessageSection>();
		/// <summary>
		/// ValidTerminalTypes is nullable here, unlike the non-nullable ValidTerminalType field on
		/// Promotion, and it is stored as a nullable byte.
		/// </summary>
		private ValidTerminalTypes? _validTerminalTypes;

		[DataMember]
		public HorizontalAlignment Alignment
		{
			get { return _alignment; }
			set { SetProperty(ref _alignment, value); }
		}

		[DataMember]
		public Days? Days
		{
			get { return _days; }
			set { SetProperty(ref _days, value); }
		}

		[DataMember]
		public DateTime? EndDate
		{
			get { return _endDate; }
			set { SetProperty(ref _endDate, value); }
		}

		[DataMember]
		public TimeSpan? EndTime
		{
			get { return _endTime; }
			set { SetProperty(ref _endTime, value); }
		}

		[DataMember]
		public bool EnforceDateRange
		{
			get { return _enforceDateRange; }
			set { SetProperty(ref _enforceDateRange, value); }
		}

		[DataMember]
		public bool EnforceDays
		{
			get { return _enforceDays; }
			set { SetProperty(ref _enforceDays, value); }
		}

		[DataMember]
		public bool EnforceSubtotal
		{
			get { return _enforceSubtotal; }
			set { SetProperty(ref _enforceSubtotal, value); }
		}

		[DataMember]
		public bool EnforceTimeRange
		{
			get { return _enforceTimeRange; }
			set { SetProperty(ref _enforceTimeRange, value); }
		}

		[DataMember]
		public int Frequency
		{
			get { return _frequency; }
			set { SetProperty(ref _frequency, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public bool LimitDestinations
		{
			get { return _limitDestinations; }
			set { SetProperty(ref _limitDestinations, value); }
		}

		[DataMember]
		public bool LimitItems
		{
			get { return _limitItems; }
			set { SetProperty(ref _limitItems, value); }
		}

		[DataMember]
		public bool LimitPrinters
		{
			get { return _limitPrinters; }
			set { SetProperty(ref _limitPrinters, value); }
		}

		[DataMember]
		public bool LimitSections
		{
			get { return _limitSections; }
			set { SetProperty(ref _limitSections, value); }
		}

		[DataMember]
		public bool LimitTerminals
		{
			get { return _limitTerminals; }
			set { SetProperty(ref _limitTerminals, value); }
		}

		[DataMember]
		public decimal? MaximumSubtotal
		{
			get { return _maximumSubtotal; }
			set { SetProperty(ref _maximumSubtotal, value); }
		}

		[DataMember]
		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value); }
		}

		[DataMember]
		public SurchargeMethod Method
		{
			get { return _method; }
			set { SetProperty(ref _method, value); }
		}

		[DataMember]
		public decimal? MinimumSubtotal
		{
			get { return _minimumSubtotal; }
			set { SetProperty(ref _minimumSubtotal, value); }
		}

		[DataMember]
		public PrinterMessagePosition Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public bool PrintOnChits
		{
			get { return _printOnChits; }
			set { SetProperty(ref _printOnChits, value); }
		}

		[DataMember]
		public bool PrintOnReceipts
		{
			get { return _printOnReceipts; }
			set { SetProperty(ref _printOnReceipts, value); }
		}

		[DataMember]
		public int Priority
		{
			get { return _priority; }
			set { SetProperty(ref _priority, value); }
		}

		[DataMember]
		public DateTime? StartDate
		{
			get { return _startDate; }
			set { SetProperty(ref _startDate, value); }
		}

		[DataMember]
		public TimeSpan? StartTime
		{
			get { return _startTime; }
			set { SetProperty(ref _startTime, value); }
		}

		[DataMember]
		public List<PrinterMessageDestination> ValidDestinations
		{
			get { return _validDestinations; }
			set { SetProperty(ref _validDestinations, value); }
		}

		[DataMember]
		public List<PrinterMessageItem> ValidItems
		{
			get { return _validItems; }
			set { SetProperty(ref _validItems, value); }
		}

		[DataMember]
		public List<PrinterMessagePrinter> ValidPrinters
		{
			get { return _validPrinters; }
			set { SetProperty(ref _validPrinters, value); }
		}

		[DataMember]
		public List<PrinterMessageSection> ValidSections
		{
			get { return _validSections; }
			set { SetProperty(ref _validSections, value); }
		}

		[DataMember]
		public ValidTerminalTypes? ValidTerminalTypes
		{
			get { return _validTerminalTypes; }
			set { SetProperty(ref _validTerminalTypes, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Alignment is the first field after the base fields and takes an Int32. A reader that
			// expected a byte here would misread every field after it, starting with Days.
			_alignment = (HorizontalAlignment)reader.ReadInt32();
			_days = (Days?)reader.ReadByteNull();
			_endDate = reader.ReadDateTimeNull();
			_endTime = reader.ReadTimeSpanNull();
			_enforceDateRange = reader.ReadBoolean();
			_enforceDays = reader.ReadBoolean();
			_enforceSubtotal = reader.ReadBoolean();
			_enforceTimeRange = reader.ReadBoolean();
			_frequency = reader.ReadInt32();
			_isActive = reader.ReadBoolean();
			_limitDestinations = reader.ReadBoolean();
			_limitItems = reader.ReadBoolean();
			_limitPrinters = reader.ReadBoolean();
			_limitSections = reader.ReadBoolean();
			_limitTerminals = reader.ReadBoolean();
			_maximumSubtotal = reader.ReadDecimalNull();
			_message = reader.ReadStringNull();
			// Method and Position are single bytes with no null marker, read with ReadByte rather
			// than ReadByteNull, so their enum values must fit between 0 and 255.
			_method = (SurchargeMethod)reader.ReadByte();
			_minimumSubtotal = reader.ReadDecimalNull();
			_position = (PrinterMessagePosition)reader.ReadByte();
			_printOnChits = reader.ReadBoolean();
			_printOnReceipts = reader.ReadBoolean();
			_priority = reader.ReadInt32();
			_startDate = reader.ReadDateTimeNull();
			_startTime = reader.ReadTimeSpanNull();
			// The four lists are read in the order destinations, items, printers, sections, the
			// same order Write uses. ValidTerminalTypes follows them as the last field.
			_validDestinations = reader.ReadObjectList<PrinterMessageDestination>();
			_validItems = reader.ReadObjectList<PrinterMessageItem>();
			_validPrinters = reader.ReadObjectList<PrinterMessagePrinter>();
			_validSections = reader.ReadObjectList<PrinterMessageSection>();
			_validTerminalTypes = (ValidTerminalTypes?)reader.ReadByteNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32((int)_alignment);
			writer.WriteByteNull((byte?)_days);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteTimeSpanNull(_endTime);
			writer.WriteBoolean(_enforceDateRange);
			writer.WriteBoolean(_enforceDays);
			writer.WriteBoolean(_enforceSubtotal);
			writer.WriteBoolean(_enforceTimeRange);
			writer.WriteInt32(_frequency);
			writer.WriteBoolean(_isActive);
			writer.WriteBoolean(_limitDestinations);
			writer.WriteBoolean(_limitItems);
			writer.WriteBoolean(_limitPrinters);
			writer.WriteBoolean(_limitSections);
			writer.WriteBoolean(_limitTerminals);
			writer.WriteDecimalNull(_maximumSubtotal);
			// Message is written with WriteStringNull, so a null message reaches the matching
			// ReadStringNull as null.
			writer.WriteStringNull(_message);
			writer.WriteByte((byte)_method);
			writer.WriteDecimalNull(_minimumSubtotal);
			writer.WriteByte((byte)_position);
			writer.WriteBoolean(_printOnChits);
			writer.WriteBoolean(_printOnReceipts);
			writer.WriteInt32(_priority);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteTimeSpanNull(_startTime);
			writer.WriteObjectList(_validDestinations);
			writer.WriteObjectList(_validItems);
			writer.WriteObjectList(_validPrinters);
			writer.WriteObjectList(_validSections);
			// ValidTerminalTypes is written last. Any new field must be appended after this call
			// and after the matching read at the end of Read.
			writer.WriteByteNull((byte?)_validTerminalTypes);
		}
	}
}
