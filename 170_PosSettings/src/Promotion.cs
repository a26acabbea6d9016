/*
 * Defines the state shared by every promotion kind as an abstract named settings object. This
 * covers qualification rules, codes, custom fields, scheduling bounds, amount and per-order caps,
 * prior-promotion allowances and where the promotion is valid. Subclasses pass their kind to the
 * protected constructor, which keeps it in a read-only field that no setter, Read or Write touches
 * afterwards. Read and Write cover only the fields declared here, placed after the base fields. A
 * subclass that adds fields has to call base.Read and base.Write at the same point in both methods
 * to keep the stream aligned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The rules every promotion kind shares: when and where it applies and what qualifies.
	/// </summary>
	[DataContract]
	public abstract class Promotion : NamedSettingsObject
	{
		/// <summary>
		/// The four Allow flags are the first four fields read and written after the base fields,
		/// in this declaration order.
		/// </summary>
		private bool _allowLaterOrderReductions;
		private bool _allowPriorItemPromotions;
		private bool _allowPriorModifierPromotions;
		private bool _allowPriorOrderReductions;
		private string _alternateId;
		private string _barCode;
		private string _code;
		/// <summary>
		/// CustomFields, Qualifications, ValidDestinations and ValidSections start as empty lists
		/// on construction and are replaced by the instances ReadObjectList builds during Read.
		/// </summary>
		private List<CustomField> _customFields = new List<CustomField>();
		private Days? _days;
		private DateTime? _endDate;
		private TimeSpan? _endTime;
		private bool _enforceDateRange;
		private bool _enforceDays;
		private bool _enforceMaximumAmount;
		private bool _enforceMaximumPerOrder;
		private bool _enforceTimeRange;
		private bool _isActive;
		private bool _isApprovalNeeded;
		private bool _isCodeRequired;
		private bool _limitDestinations;
		private bool _limitSections;
		private bool _limitTerminals;
		/// <summary>
		/// MarketingCampaignId, MaximumAmount and MaximumPerOrder are nullable and kept apart from
		/// the EnforceMaximumAmount and EnforceMaximumPerOrder flags. A cap value and its flag can
		/// therefore disagree, and both states round-trip unchanged.
		/// </summary>
		private int? _marketingCampaignId;
		private decimal? _maximumAmount;
		private int? _maximumPerOrder;
		private string _printedName;
		/// <summary>
		/// Priority is an unsigned 16-bit value, so it ranges from 0 to 65535. It cannot hold the
		/// negative values that the Int32 priority on PrinterMessage allows.
		/// </summary>
		private ushort _priority;
		private List<PromotionQualification> _qualifications = new List<PromotionQualification>();
		private bool _qualify;
		private bool _requireSingleUseCode;
		private DateTime? _startDate;
		private TimeSpan? _startTime;
		private List<PromotionDestination> _validDestinations = new List<PromotionDestination>();
		private List<PromotionSection> _validSections = new List<PromotionSection>();
		/// <summary>
		/// ValidTerminalTypes is a non-nullable enum stored as one byte, so it is the enum's zero
		/// value on a new promotion and must stay within 0 to 255.
		/// </summary>
		private ValidTerminalType _validTerminalTypes;

		/// <summary>
		/// Because this field is readonly and set only in the constructor, the kind cannot change
		/// after construction, and a promotion filled by Read keeps the kind its class gave it.
		/// </summary>
		private readonly PromotionType _type;

		/// <summary>
		/// Each promotion kind fixes its type here; it is not written to the stream, since the
		/// type byte NodeSettings writes before each promotion already picks the class.
		/// </summary>
		protected Promotion(PromotionType type)
		{
			_type = type;
		}

		/// <summary>
		/// Type has a getter only, so code that needs a given promotion kind must create the
		/// matching subclass.
		/// </summary>
		[DataMember]
		public PromotionType Type
		{
			get { return _type; }
		}

		[DataMember]
		public bool AllowLaterOrderReductions
		{
			get { return _allowLaterOrderReductions; }
			set { SetProperty(ref _allowLaterOrderReductions, value); }
		}

		[DataMember]
		public bool AllowPriorItemPromotions
		{
			get { return _allowPriorItemPromotions; }
			set { SetProperty(ref _allowPriorItemPromotions, value); }
		}

		[DataMember]
		public bool AllowPriorModifierPromotions
		{
			get { return _allowPriorModifierPromotions; }
			set { SetProperty(ref _allowPriorModifierPromotions, value); }
		}

		[DataMember]
		public bool AllowPriorOrderReductions
		{
			get { return _allowPriorOrderReductions; }
			set { SetProperty(ref _allowPriorOrderReductions, value); }
		}

		[DataMember]
		public string AlternateId
		{
			get { return _alternateId; }
			set { SetProperty(ref _alternateId, value); }
		}

		[DataMember]
		public string BarCode
		{
			get { return _barCode; }
			set { SetProperty(ref _barCode, value); }
		}

		[DataMember]
		public string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, value); }
		}

		[DataMember]
		public List<CustomField> CustomFields
		{
			get { return _customFields; }
			set { SetProperty(ref _customFields, value); }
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
		public bool EnforceMaximumAmount
		{
			get { return _enforceMaximumAmount; }
			set { SetProperty(ref _enforceMaximumAmount, value); }
		}

		[DataMember]
		public bool EnforceMaximumPerOrder
		{
			get { return _enforceMaximumPerOrder; }
			set { SetProperty(ref _enforceMaximumPerOrder, value); }
		}

		[DataMember]
		public bool EnforceTimeRange
		{
			get { return _enforceTimeRange; }
			set { SetProperty(ref _enforceTimeRange, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public bool IsApprovalNeeded
		{
			get { return _isApprovalNeeded; }
			set { SetProperty(ref _isApprovalNeeded, value); }
		}

		[DataMember]
		public bool IsCodeRequired
		{
			get { return _isCodeRequired; }
			set { SetProperty(ref _isCodeRequired, value); }
		}

		[DataMember]
		public bool LimitDestinations
		{
			get { return _limitDestinations; }
			set { SetProperty(ref _limitDestinations, value); }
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
		public int? MarketingCampaignId
		{
			get { return _marketingCampaignId; }
			set { SetProperty(ref _marketingCampaignId, value); }
		}

		[DataMember]
		public decimal? MaximumAmount
		{
			get { return _maximumAmount; }
			set { SetProperty(ref _maximumAmount, value); }
		}

		[DataMember]
		public int? MaximumPerOrder
		{
			get { return _maximumPerOrder; }
			set { SetProperty(ref _maximumPerOrder, value); }
		}

		[DataMember]
		public string PrintedName
		{
			get { return _printedName; }
			set { SetProperty(ref _printedName, value); }
		}

		[DataMember]
		public ushort Priority
		{
			get { return _priority; }
			set { SetProperty(ref _priority, value); }
		}

		[DataMember]
		public List<PromotionQualification> Qualifications
		{
			get { return _qualifications; }
			set { SetProperty(ref _qualifications, value); }
		}

		[DataMember]
		public bool Qualify
		{
			get { return _qualify; }
			set { SetProperty(ref _qualify, value); }
		}

		[DataMember]
		public bool RequireSingleUseCode
		{
			get { return _requireSingleUseCode; }
			set { SetProperty(ref _requireSingleUseCode, value); }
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
		public List<PromotionDestination> ValidDestinations
		{
			get { return _validDestinations; }
			set { SetProperty(ref _validDestinations, value); }
		}

		[DataMember]
		public List<PromotionSection> ValidSections
		{
			get { return _validSections; }
			set { SetProperty(ref _validSections, value); }
		}

		[DataMember]
		public ValidTerminalType ValidTerminalTypes
		{
			get { return _validTerminalTypes; }
			set { SetProperty(ref _validTerminalTypes, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// base.Read must come first because the base fields precede these on the stream.
			// Reading these fields before it would take the base's bytes as
			// AllowLaterOrderReductions and onward.
			base.Read(reader);
			_allowLaterOrderReductions = reader.ReadBoolean();
			_allowPriorItemPromotions = reader.ReadBoolean();
			_allowPriorModifierPromotions = reader.ReadBoolean();
			_allowPriorOrderReductions = reader.ReadBoolean();
			// AlternateId, BarCode and Code are nullable strings read with ReadStringNull to match
			// WriteStringNull, so null values come back as null.
			_alternateId = reader.ReadStringNull();
			_barCode = reader.ReadStringNull();
			_code = reader.ReadStringNull();
			_customFields = reader.ReadObjectList<CustomField>();
			_days = (Days?)reader.ReadByteNull();
			_endDate = reader.ReadDateTimeNull();
			_endTime = reader.ReadTimeSpanNull();
			// The Enforce flags and the scheduling values are stored side by side without
			// cross-checks. For example, EnforceDateRange can be true while StartDate and EndDate
			// are null, and that state is written and read back as is.
			_enforceDateRange = reader.ReadBoolean();
			_enforceDays = reader.ReadBoolean();
			_enforceMaximumAmount = reader.ReadBoolean();
			_enforceMaximumPerOrder = reader.ReadBoolean();
			_enforceTimeRange = reader.ReadBoolean();
			_isActive = reader.ReadBoolean();
			_isApprovalNeeded = reader.ReadBoolean();
			_isCodeRequired = reader.ReadBoolean();
			_limitDestinations = reader.ReadBoolean();
			_limitSections = reader.ReadBoolean();
			_limitTerminals = reader.ReadBoolean();
			_marketingCampaignId = reader.ReadInt32Null();
			_maximumAmount = reader.ReadDecimalNull();
			_maximumPerOrder = reader.ReadInt32Null();
			_printedName = reader.ReadStringNull();
			// Priority uses the 16-bit read to match WriteUInt16 in Write. A different width on
			// either side would shift Qualifications and every field after it.
			_priority = reader.ReadUInt16();
			// Qualifications sits between Priority and the Qualify flag, unlike the other three
			// lists, which follow the date and time fields. This position must match Write
			// exactly.
			_qualifications = reader.ReadObjectList<PromotionQualification>();
			_qualify = reader.ReadBoolean();
			_requireSingleUseCode = reader.ReadBoolean();
			_startDate = reader.ReadDateTimeNull();
			_startTime = reader.ReadTimeSpanNull();
			_validDestinations = reader.ReadObjectList<PromotionDestination>();
			_validSections = reader.ReadObjectList<PromotionSection>();
			// ValidTerminalTypes is the last field, read as a plain byte with no null marker and
			// cast to the enum without a range check.
			_validTerminalTypes = (ValidTerminalType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_allowLaterOrderReductions);
			writer.WriteBoolean(_allowPriorItemPromotions);
			writer.WriteBoolean(_allowPriorModifierPromotions);
			writer.WriteBoolean(_allowPriorOrderReductions);
			writer.WriteStringNull(_alternateId);
			writer.WriteStringNull(_barCode);
			writer.WriteStringNull(_code);
			writer.WriteObjectList(_customFields);
			writer.WriteByteNull((byte?)_days);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteTimeSpanNull(_endTime);
			writer.WriteBoolean(_enforceDateRange);
			writer.WriteBoolean(_enforceDays);
			writer.WriteBoolean(_enforceMaximumAmount);
			writer.WriteBoolean(_enforceMaximumPerOrder);
			writer.WriteBoolean(_enforceTimeRange);
			writer.WriteBoolean(_isActive);
			writer.WriteBoolean(_isApprovalNeeded);
			writer.WriteBoolean(_isCodeRequired);
			writer.WriteBoolean(_limitDestinations);
			writer.WriteBoolean(_limitSections);
			writer.WriteBoolean(_limitTerminals);
			writer.WriteInt32Null(_marketingCampaignId);
			writer.WriteDecimalNull(_maximumAmount);
			writer.WriteInt32Null(_maximumPerOrder);
			writer.WriteStringNull(_printedName);
			writer.WriteUInt16(_priority);
			writer.WriteObjectList(_qualifications);
			writer.WriteBoolean(_qualify);
			writer.WriteBoolean(_requireSingleUseCode);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteTimeSpanNull(_startTime);
			writer.WriteObjectList(_validDestinations);
			writer.WriteObjectList(_validSections);
			// Casting to byte keeps only the low eight bits, so an enum value above 255 would be
			// written as a different number. Values must stay within the byte range to round-trip.
			writer.WriteByte((byte)_validTerminalTypes);
		}
	}
}
