/*
 * Describes a surcharge setting. It holds the amount and method; when and where the surcharge
 * applies (days, date and time windows, party size, items, destinations, sections, terminal
 * types); and which taxes apply to it. The weekday booleans are views over the Days flags. The
 * Is...Valid methods test one id against the matching allow list, but only when that list's Limit
 * flag is on. Binary serialization writes every field after the base fields in one fixed order.
 * XML reads accept either the current layout or a destination-charge layout that is mapped onto
 * fixed surcharge settings.
 */
using System;
using System.Linq;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class Surcharge : SettingsObjectBase
	{
		/// <summary>
		/// Serves as the constructor's starting value and as the XML default for
		/// ValidTerminalTypes, which keeps the two in step.
		/// </summary>
		private const ValidTerminalType DefaultTerminalType = ValidTerminalType.Register;
		#region Public Methods

		public decimal Amount { get; set; }

		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }

		/// <summary>
		/// Reads or toggles the Sunday bit of Days. The setter changes Days only when the value
		/// differs, and leaves the other day bits alone. For example, with Days = Monday|Sunday,
		/// setting Sunday to false leaves just Monday.
		/// </summary>
		public bool Sunday
		{
			get
			{
				return (Days & Days.Sunday) == Days.Sunday;
			}
			set
			{
				if (Sunday != value)
				{
					if (value)
						Days |= Days.Sunday;
					else
						Days &= ~Days.Sunday;
				}
			}
		}

		/// <summary>
		/// Monday through Saturday follow the same pattern as Sunday, each over its own bit of
		/// Days.
		/// </summary>
		public bool Monday
		{
			get
			{
				return (Days & Days.Monday) == Days.Monday;
			}
			set
			{
				if (Monday != value)
				{
					if (value)
						Days |= Days.Monday;
					else
						Days &= ~Days.Monday;
				}
			}
		}

		public bool Tuesday
		{
			get
			{
				return (Days & Days.Tuesday) == Days.Tuesday;
			}
			set
			{
				if (Tuesday != value)
				{
					if (value)
						Days |= Days.Tuesday;
					else
						Days &= ~Days.Tuesday;
				}
			}
		}

		public bool Wednesday
		{
			get
			{
				return (Days & Days.Wednesday) == Days.Wednesday;
			}
			set
			{
				if (Wednesday != value)
				{
					if (value)
						Days |= Days.Wednesday;
					else
						Days &= ~Days.Wednesday;
				}
			}
		}

		public bool Thursday
		{
			get
			{
				return (Days & Days.Thursday) == Days.Thursday;
			}
			set
			{
				if (Thursday != value)
				{
					if (value)
						Days |= Days.Thursday;
					else
						Days &= ~Days.Thursday;
				}
			}
		}

		public bool Friday
		{
			get
			{
				return (Days & Days.Friday) == Days.Friday;
			}
			set
			{
				if (Friday != value)
				{
					if (value)
						Days |= Days.Friday;
					else
						Days &= ~Days.Friday;
				}
			}
		}

		public bool Saturday
		{
			get
			{
				return (Days & Days.Saturday) == Days.Saturday;
			}
			set
			{
				if (Saturday != value)
				{
					if (value)
						Days |= Days.Saturday;
					else
						Days &= ~Days.Saturday;
				}
			}
		}

		/// <summary>
		/// The backing flags for the seven day properties. The binary form writes them through a
		/// single byte cast, and XML reads them as an enum that defaults to Days.None.
		/// </summary>
		[XmlSerializeDefault("Days.None")]
		public Days Days { get; set; }

		/// <summary>
		/// In XML, EndDate and StartDate carry only the date part and EndTime and StartTime only
		/// the time part, through ReadDate/ReadTime and WriteDate/WriteTime. Each defaults to
		/// DateTime.MinValue.
		/// </summary>
		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeDate]
		public DateTime EndDate { get; set; }

		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeTime]
		public DateTime EndTime { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceDateRanges { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceDays { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforcePartySize { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceTimeRanges { get; set; }

		[XmlSerializeDefault("false")]
		public bool ExcludeModifiers { get; set; }

		[XmlSerializeDefault("false")]
		public bool ExcludeZeroPricedItems { get; set; }

		[XmlSerializeDefault("false")]
		public bool LimitDestinations { get; set; }

		[XmlSerializeDefault("false")]
		public bool LimitItems { get; set; }

		[XmlSerializeDefault("false")]
		public bool LimitSections { get; set; }

		/// <summary>
		/// In XML this flag defaults to true on both read and write, unlike the other Limit flags,
		/// which default to false.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool LimitTerminals { get; set; }

		[XmlSerializeDefault("0")]
		public short MaximumPartySize { get; set; }

		[XmlSerializeDefault("SurchargeMethod.Fixed")]
		public SurchargeMethod Method { get; set; }

		[XmlSerializeDefault("0")]
		public short MinimumPartySize { get; set; }
    
		/// <summary>
		/// Has no XML default attribute. The XML read falls back to the current value, and the
		/// write passes no default.
		/// </summary>
		public bool Prompt { get; set; }

		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeDate]
		public DateTime StartDate { get; set; }

		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeTime]
		public DateTime StartTime { get; set; }

		/// <summary>
		/// The constructor creates every id list empty, so Contains in the Is...Valid checks has a
		/// list to work on before any load.
		/// </summary>
		public IdList TaxIds { get; set; }

		[XmlSerializeDefault("SurchargeType.ServiceCharge")]
		public SurchargeType Type { get; set; }

		public IdList ValidDestinationIds { get; set; }

		public IdList ValidItemIds { get; set; }

		public IdList ValidSectionIds { get; set; }

		[XmlSerializeDefault("DefaultTerminalType")]
		public ValidTerminalType ValidTerminalTypes { get; set; }

		/// <summary>
		/// Creates empty id lists and sets terminal types to DefaultTerminalType. All other fields
		/// keep their CLR defaults, for example Amount 0 and every bool false.
		/// </summary>
		public Surcharge()
		{
			TaxIds = new IdList();
			ValidDestinationIds = new IdList();
			ValidItemIds = new IdList();
			ValidSectionIds = new IdList();
			ValidTerminalTypes = DefaultTerminalType;
		}

		/// <summary>
		/// Any item id is valid while LimitItems is off. Otherwise only ids in ValidItemIds pass.
		/// For example, with LimitItems on and the list {3, 7}, 7 is valid and 5 is not.
		/// </summary>
		public bool IsItemIdValid(int itemId)
		{
			if (!LimitItems)
				return true;
			return ValidItemIds.Contains(itemId);
		}

		/// <summary>
		/// Follows the same rule as IsItemIdValid, gated by LimitDestinations and checked against
		/// ValidDestinationIds.
		/// </summary>
		public bool IsDestinationValid(int destinationId)
		{
			if (!LimitDestinations)
				return true;

			return ValidDestinationIds.Contains(destinationId);
		}

		/// <summary>
		/// Follows the same rule as IsItemIdValid, gated by LimitSections and checked against
		/// ValidSectionIds.
		/// </summary>
		public bool IsSectionValid(int sectionId)
		{
			if (!LimitSections)
				return true;
			return ValidSectionIds.Contains(sectionId);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Reads the fields after the base fields, in exactly the order Write emits them. Days,
		/// Method, Type and ValidTerminalTypes arrive as single bytes and are cast back to their
		/// enums. The four id lists are replaced by the lists read from the stream. Adding or
		/// reordering a field means changing this method and Write together.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal();
			AutomaticallyApply = reader.ReadBoolean();
			Days = (Days)reader.ReadByte();
			EndDate = reader.ReadDateTime();
			EndTime = reader.ReadDateTime();
			EnforceDateRanges = reader.ReadBoolean();
			EnforceDays = reader.ReadBoolean();
			EnforcePartySize = reader.ReadBoolean();
			EnforceTimeRanges = reader.ReadBoolean();
			ExcludeModifiers = reader.ReadBoolean();
			ExcludeZeroPricedItems = reader.ReadBoolean();
			LimitDestinations = reader.ReadBoolean();
			LimitItems = reader.ReadBoolean();
			LimitSections = reader.ReadBoolean();
			LimitTerminals = reader.ReadBoolean();
			MaximumPartySize = reader.ReadInt16();
			Method = (SurchargeMethod)reader.ReadByte();
			MinimumPartySize = reader.ReadInt16();
			Prompt = reader.ReadBoolean();
			StartDate = reader.ReadDateTime();
			StartTime = reader.ReadDateTime();
			TaxIds = reader.ReadObject<IdList>();
			Type = (SurchargeType)reader.ReadByte();
			ValidDestinationIds = reader.ReadObject<IdList>();
			ValidItemIds = reader.ReadObject<IdList>();
			ValidSectionIds = reader.ReadObject<IdList>();
			ValidTerminalTypes = (ValidTerminalType)reader.ReadByte();
		}

		/// <summary>
		/// Mirrors Read field for field. Each enum is narrowed to one byte, and each id list is
		/// written as a nested object.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
			writer.WriteBoolean(AutomaticallyApply);
			writer.WriteByte((byte)Days);
			writer.WriteDateTime(EndDate);
			writer.WriteDateTime(EndTime);
			writer.WriteBoolean(EnforceDateRanges);
			writer.WriteBoolean(EnforceDays);
			writer.WriteBoolean(EnforcePartySize);
			writer.WriteBoolean(EnforceTimeRanges);
			writer.WriteBoolean(ExcludeModifiers);
			writer.WriteBoolean(ExcludeZeroPricedItems);
			writer.WriteBoolean(LimitDestinations);
			writer.WriteBoolean(LimitItems);
			writer.WriteBoolean(LimitSections);
			writer.WriteBoolean(LimitTerminals);
			writer.WriteInt16(MaximumPartySize);
			writer.WriteByte((byte)Method);
			writer.WriteInt16(MinimumPartySize);
			writer.WriteBoolean(Prompt);
			writer.WriteDateTime(StartDate);
			writer.WriteDateTime(StartTime);
			writer.WriteObject(TaxIds);
			writer.WriteByte((byte)Type);
			writer.WriteObject(ValidDestinationIds);
			writer.WriteObject(ValidItemIds);
			writer.WriteObject(ValidSectionIds);
			writer.WriteByte((byte)ValidTerminalTypes);
		}

		/// <summary>
		/// Picks between two XML layouts according to the Type element: a legacy destination
		/// charge, or the regular surcharge layout.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			// Type is read with an empty default, so a missing Type element goes to the regular
			// branch, which reads Type again with ServiceCharge as the default.
			if (reader.ReadString("Type", string.Empty) == "DestinationCharge")
			{
				// In Settings 4.1 & older, destination charges were a different type of charge.  You can't edit a destination charge
				// in Settings 4.2, but do convert destination charges as if they were a minimum surcharge. The destination charge
				// amount will be treaded like a surcharge amount, and the destination charge will be read-only.

				int destinationId = reader.ReadInt32("DestinationId", 0);
				// Only DestinationId, Amount, Method and Prompt come from the legacy element. The
				// other fields set here get fixed values: applied automatically, no taxes, no
				// section limit, and limited to one destination and the terminal types below.
				Amount = reader.ReadDecimal("Amount", Amount);
				AutomaticallyApply = true;
				LimitDestinations = true;
				LimitSections = false;
				LimitTerminals = true;
				Method = reader.ReadEnum<SurchargeMethod>("Method", SurchargeMethod.Fixed);
				Prompt = reader.ReadBoolean("Prompt", Prompt);
				TaxIds = new IdList();
				Type = SurchargeType.ServiceCharge;
				// DestinationId was read with a default of 0, so a legacy element without it
				// yields the allow list {0}.
				ValidDestinationIds = new IdList() { destinationId };
				ValidSectionIds = new IdList();
				// Combines three terminal types as flags, which is wider than the single Register
				// default used by the regular branch.
				ValidTerminalTypes = (ValidTerminalType.Register | ValidTerminalType.CustomerPortal | ValidTerminalType.CustomerPortalMobile);
			}
			else
			{
				// Each fallback matches the default passed by the XML Write below and the
				// property's XmlSerializeDefault attribute. Amount, Prompt and the id lists
				// instead fall back to their current values.
				Amount = reader.ReadDecimal("Amount", Amount);
				AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
				Days = reader.ReadEnum<Days>("Days", Days.None);
				EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
				EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
				EnforceDateRanges = reader.ReadBoolean("EnforceDateRanges", false);
				EnforceDays = reader.ReadBoolean("EnforceDays", false);
				EnforcePartySize = reader.ReadBoolean("EnforcePartySize", false);
				EnforceTimeRanges = reader.ReadBoolean("EnforceTimeRanges", false);
				ExcludeModifiers = reader.ReadBoolean("ExcludeModifiers", false);
				ExcludeZeroPricedItems = reader.ReadBoolean("ExcludeZeroPricedItems", false);
				LimitDestinations = reader.ReadBoolean("LimitDestinations", false);
				LimitItems = reader.ReadBoolean("LimitItems", false);
				LimitSections = reader.ReadBoolean("LimitSections", false);
				LimitTerminals = reader.ReadBoolean("LimitTerminals", true);
				MaximumPartySize = reader.ReadInt16("MaximumPartySize", (short)0);
				Method = reader.ReadEnum<SurchargeMethod>("Method", SurchargeMethod.Fixed);
				MinimumPartySize = reader.ReadInt16("MinimumPartySize", (short)0);
				Prompt = reader.ReadBoolean("Prompt", Prompt);
				StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
				StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
				// The first name is the list element and the second is the per-item element. These
				// must match the names WriteInt32List uses below.
				TaxIds = reader.ReadInt32List<IdList>("TaxIds", "TaxId", TaxIds);
				Type = reader.ReadEnum<SurchargeType>("Type", SurchargeType.ServiceCharge);
				ValidDestinationIds = reader.ReadInt32List<IdList>("ValidDestinationIds", "ValidDestinationId", ValidDestinationIds);
				ValidItemIds = reader.ReadInt32List<IdList>("ValidItemIds", "ValidItemId", ValidItemIds);
				ValidSectionIds = reader.ReadInt32List<IdList>("ValidSectionIds", "ValidSectionId", ValidSectionIds);
				ValidTerminalTypes = reader.ReadEnum<ValidTerminalType>("ValidTerminalTypes", DefaultTerminalType);
			}
		}

		/// <summary>
		/// Always writes the regular layout, never the legacy one, so a destination charge that was
		/// read in is written back as an ordinary surcharge with its mapped settings.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
			writer.WriteEnum<Days>("Days", Days, Days.None);
			writer.WriteDate("EndDate", EndDate, DateTime.MinValue);
			writer.WriteTime("EndTime", EndTime, DateTime.MinValue);
			writer.WriteBoolean("EnforceDateRanges", EnforceDateRanges, false);
			writer.WriteBoolean("EnforceDays", EnforceDays, false);
			writer.WriteBoolean("EnforcePartySize", EnforcePartySize, false);
			writer.WriteBoolean("EnforceTimeRanges", EnforceTimeRanges, false);
			writer.WriteBoolean("ExcludeModifiers", ExcludeModifiers, false);
			writer.WriteBoolean("ExcludeZeroPricedItems", ExcludeZeroPricedItems, false);
			writer.WriteBoolean("LimitDestinations", LimitDestinations, false);
			writer.WriteBoolean("LimitItems", LimitItems, false);
			writer.WriteBoolean("LimitSections", LimitSections, false);
			writer.WriteBoolean("LimitTerminals", LimitTerminals, true);
			writer.WriteInt16("MaximumPartySize", MaximumPartySize, (short)0);
			writer.WriteEnum<SurchargeMethod>("Method", Method, SurchargeMethod.Fixed);
			writer.WriteInt16("MinimumPartySize", MinimumPartySize, (short)0);
			// Prompt and Amount are the only single-value fields written without a default
			// argument.
			writer.WriteBoolean("Prompt", Prompt);
			writer.WriteDate("StartDate", StartDate, DateTime.MinValue);
			writer.WriteTime("StartTime", StartTime, DateTime.MinValue);
			writer.WriteInt32List("TaxIds", "TaxId", TaxIds);
			writer.WriteEnum<SurchargeType>("Type", Type, SurchargeType.ServiceCharge);
			writer.WriteInt32List("ValidDestinationIds", "ValidDestinationId", ValidDestinationIds);
			writer.WriteInt32List("ValidItemIds", "ValidItemId", ValidItemIds);
			writer.WriteInt32List("ValidSectionIds", "ValidSectionId", ValidSectionIds);
			writer.WriteEnum<ValidTerminalType>("ValidTerminalTypes", ValidTerminalTypes, DefaultTerminalType);
		}

		#endregion
	}
}
