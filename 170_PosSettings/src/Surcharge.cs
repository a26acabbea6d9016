/*
 * Holds one surcharge's amount, how it is calculated and applied, and the optional limits on when
 * and where it applies. Those limits are days, a date range, a time range, party size, and lists
 * of taxes, destinations, items and sections. Every value is stored on its own: the class never
 * checks one against another, and the enforce and limit switches are kept apart from the values
 * and lists they name. Read and Write stream all twenty-seven fields after the base named fields
 * in alphabetical order, mixing plain, nullable and list calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A surcharge and the rules for when it applies.
	/// </summary>
	[DataContract]
	public class Surcharge : NamedSettingsObject
	{
		private decimal _amount;
		/// <summary>
		/// AutomaticallyApply and Prompt are separate flags; both can be true at once, since
		/// nothing here makes one exclude the other.
		/// </summary>
		private bool _automaticallyApply;
		/// <summary>
		/// A nullable enum stored as a nullable byte, so its values must fit in 0 to 255 to come
		/// back unchanged.
		/// </summary>
		private Days? _days;
		private DateTime? _endDate;
		private TimeSpan? _endTime;
		private bool _enforceDateRange;
		private bool _enforceDays;
		private bool _enforcePartySize;
		private bool _enforceTimeRange;
		private bool _excludeModifiers;
		private bool _excludeZeroPricedItems;
		private bool _limitDestinations;
		private bool _limitItems;
		private bool _limitSections;
		private bool _limitTerminals;
		/// <summary>
		/// Minimum and maximum party size are independent shorts; a minimum of 10 with a maximum of
		/// 4 is stored and streamed as is.
		/// </summary>
		private short? _maximumPartySize;
		private SurchargeMethod _method;
		private short? _minimumPartySize;
		private bool _prompt;
		private DateTime? _startDate;
		private TimeSpan? _startTime;
		/// <summary>
		/// The four lists start empty so a new surcharge exposes non-null lists; Read replaces each
		/// with the list from the stream.
		/// </summary>
		private List<SurchargeTax> _taxes = new List<SurchargeTax>();
		private SurchargeType _type;
		private List<SurchargeDestination> _validDestinations = new List<SurchargeDestination>();
		private List<SurchargeItem> _validItems = new List<SurchargeItem>();
		private List<SurchargeSection> _validSections = new List<SurchargeSection>();
		/// <summary>
		/// Streamed like Days, as a nullable byte cast to and from the enum.
		/// </summary>
		private ValidTerminalTypes? _validTerminalTypes;

		[DataMember]
		public decimal Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public bool AutomaticallyApply
		{
			get { return _automaticallyApply; }
			set { SetProperty(ref _automaticallyApply, value); }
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
		public bool EnforcePartySize
		{
			get { return _enforcePartySize; }
			set { SetProperty(ref _enforcePartySize, value); }
		}

		[DataMember]
		public bool EnforceTimeRange
		{
			get { return _enforceTimeRange; }
			set { SetProperty(ref _enforceTimeRange, value); }
		}

		[DataMember]
		public bool ExcludeModifiers
		{
			get { return _excludeModifiers; }
			set { SetProperty(ref _excludeModifiers, value); }
		}

		[DataMember]
		public bool ExcludeZeroPricedItems
		{
			get { return _excludeZeroPricedItems; }
			set { SetProperty(ref _excludeZeroPricedItems, value); }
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
		public short? MaximumPartySize
		{
			get { return _maximumPartySize; }
			set { SetProperty(ref _maximumPartySize, value); }
		}

		[DataMember]
		public SurchargeMethod Method
		{
			get { return _method; }
			set { SetProperty(ref _method, value); }
		}

		[DataMember]
		public short? MinimumPartySize
		{
			get { return _minimumPartySize; }
			set { SetProperty(ref _minimumPartySize, value); }
		}

		[DataMember]
		public bool Prompt
		{
			get { return _prompt; }
			set { SetProperty(ref _prompt, value); }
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
		public List<SurchargeTax> Taxes
		{
			get { return _taxes; }
			set { SetProperty(ref _taxes, value); }
		}

		[DataMember]
		public SurchargeType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public List<SurchargeDestination> ValidDestinations
		{
			get { return _validDestinations; }
			set { SetProperty(ref _validDestinations, value); }
		}

		[DataMember]
		public List<SurchargeItem> ValidItems
		{
			get { return _validItems; }
			set { SetProperty(ref _validItems, value); }
		}

		[DataMember]
		public List<SurchargeSection> ValidSections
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
			// Amount is a plain decimal, so an unset surcharge has 0 rather than null.
			_amount = reader.ReadDecimal();
			_automaticallyApply = reader.ReadBoolean();
			// Casting the read byte? back to Days? keeps null and accepts any byte value, whether
			// or not Days defines it.
			_days = (Days?)reader.ReadByteNull();
			_endDate = reader.ReadDateTimeNull();
			_endTime = reader.ReadTimeSpanNull();
			_enforceDateRange = reader.ReadBoolean();
			_enforceDays = reader.ReadBoolean();
			_enforcePartySize = reader.ReadBoolean();
			_enforceTimeRange = reader.ReadBoolean();
			_excludeModifiers = reader.ReadBoolean();
			_excludeZeroPricedItems = reader.ReadBoolean();
			_limitDestinations = reader.ReadBoolean();
			_limitItems = reader.ReadBoolean();
			_limitSections = reader.ReadBoolean();
			_limitTerminals = reader.ReadBoolean();
			// Party sizes go through the nullable Int16 calls, while Method between them is a
			// plain byte; changing either width would misread the next field.
			_maximumPartySize = reader.ReadInt16Null();
			_method = (SurchargeMethod)reader.ReadByte();
			_minimumPartySize = reader.ReadInt16Null();
			_prompt = reader.ReadBoolean();
			// Dates and times are read through the nullable DateTime and TimeSpan calls, matching
			// their nullable fields and Write's calls.
			_startDate = reader.ReadDateTimeNull();
			_startTime = reader.ReadTimeSpanNull();
			// The tax list sits between the start time and the type byte, so it must be fully read
			// before Type.
			_taxes = reader.ReadObjectList<SurchargeTax>();
			_type = (SurchargeType)reader.ReadByte();
			// Three list reads in a row, in the same order as the three WriteObjectList calls in
			// Write.
			_validDestinations = reader.ReadObjectList<SurchargeDestination>();
			_validItems = reader.ReadObjectList<SurchargeItem>();
			_validSections = reader.ReadObjectList<SurchargeSection>();
			_validTerminalTypes = (ValidTerminalTypes?)reader.ReadByteNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_amount);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteByteNull((byte?)_days);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteTimeSpanNull(_endTime);
			writer.WriteBoolean(_enforceDateRange);
			writer.WriteBoolean(_enforceDays);
			writer.WriteBoolean(_enforcePartySize);
			writer.WriteBoolean(_enforceTimeRange);
			writer.WriteBoolean(_excludeModifiers);
			writer.WriteBoolean(_excludeZeroPricedItems);
			writer.WriteBoolean(_limitDestinations);
			writer.WriteBoolean(_limitItems);
			writer.WriteBoolean(_limitSections);
			writer.WriteBoolean(_limitTerminals);
			writer.WriteInt16Null(_maximumPartySize);
			// Method and Type are cast to byte; values above 255 would wrap, so 256 is written as
			// 0.
			writer.WriteByte((byte)_method);
			writer.WriteInt16Null(_minimumPartySize);
			writer.WriteBoolean(_prompt);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteTimeSpanNull(_startTime);
			writer.WriteObjectList(_taxes);
			writer.WriteByte((byte)_type);
			writer.WriteObjectList(_validDestinations);
			writer.WriteObjectList(_validItems);
			writer.WriteObjectList(_validSections);
			// Last value written; a field added after ValidTerminalTypes must be written here and
			// read after it in Read.
			writer.WriteByteNull((byte?)_validTerminalTypes);
		}
	}
}
