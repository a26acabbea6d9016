/*
 * Defines a scheduled price change: a set of item price changes and a list of destinations, plus
 * days, dates, times and flags that say which of these apply. It extends SettingsObjectBase, whose
 * fields are serialized before its own in both formats. The constructor creates empty item and
 * destination lists, and each read replaces them. IsAvailableThisDay tests one weekday against the
 * Days flags.
 */
namespace Pos
{
	[System.Serializable]
	public class PriceChange : SettingsObjectBase
	{
		/// <summary>
		/// Days is a flags value that IsAvailableThisDay tests bitwise. Binary form stores it as
		/// one byte, so its values must fit in a byte to survive a round trip.
		/// </summary>
		[Syrator.Foundation.XmlSerializeDefault("Days.None")]
		public Days Days
		{
			get; set;
		}

		/// <summary>
		/// Dates and times are kept in separate properties. StartDate and EndDate go through the
		/// XML date read and write calls, and StartTime and EndTime go through the time calls, each
		/// with DateTime.MinValue as the default.
		/// </summary>
		[Syrator.Foundation.XmlSerializeDefault("DateTime.MinValue")]
		[Syrator.Foundation.XmlSerializeDate]
		public System.DateTime EndDate
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("DateTime.MinValue")]
		[Syrator.Foundation.XmlSerializeTime]
		public System.DateTime EndTime
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("false")]
		public bool EnforceDateRanges
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("false")]
		public bool EnforceDays
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("false")]
		public bool EnforceTimeRanges
		{
			get; set;
		}

		/// <summary>
		/// XML falls back to true when IsActive is absent, but a new instance from the constructor
		/// has IsActive false until it is set.
		/// </summary>
		[Syrator.Foundation.XmlSerializeDefault("true")]
		public bool IsActive
		{
			get; set;
		}

		public ItemPriceChanges ItemPriceChanges
		{
			get; set;
		}

		public PriceChangeDestinations PriceChangeDestinations
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("DateTime.MinValue")]
		[Syrator.Foundation.XmlSerializeDate]
		public System.DateTime StartDate
		{
			get; set;
		}

		[Syrator.Foundation.XmlSerializeDefault("DateTime.MinValue")]
		[Syrator.Foundation.XmlSerializeTime]
		public System.DateTime StartTime
		{
			get; set;
		}

		public PriceChange()
		{
			this.ItemPriceChanges = new ItemPriceChanges();
			this.PriceChangeDestinations = new PriceChangeDestinations();
		}

		/// <summary>
		/// Returns true only when the whole flag for the given weekday is set in Days. Example:
		/// with Days holding Monday and Friday, Monday returns true and Tuesday returns false. A
		/// value outside the seven DayOfWeek members reaches the default branch and returns false.
		/// </summary>
		public bool IsAvailableThisDay(System.DayOfWeek day)
		{
			switch (day)
			{
				case System.DayOfWeek.Sunday:
					return (this.Days & Days.Sunday) == Days.Sunday;

				case System.DayOfWeek.Monday:
					return (this.Days & Days.Monday) == Days.Monday;

				case System.DayOfWeek.Tuesday:
					return (this.Days & Days.Tuesday) == Days.Tuesday;

				case System.DayOfWeek.Wednesday:
					return (this.Days & Days.Wednesday) == Days.Wednesday;

				case System.DayOfWeek.Thursday:
					return (this.Days & Days.Thursday) == Days.Thursday;

				case System.DayOfWeek.Friday:
					return (this.Days & Days.Friday) == Days.Friday;

				case System.DayOfWeek.Saturday:
					return (this.Days & Days.Saturday) == Days.Saturday;

				default:
					return false;
			}
		}

		protected override void Read(Syrator.Foundation.IReader reader)
		{
			base.Read(reader);
			// After the base fields, the binary order is Days, EndDate, EndTime, the three Enforce
			// flags, IsActive, the two lists, StartDate and StartTime; Write must emit exactly
			// this sequence.
			this.Days = (Days)reader.ReadByte();
			this.EndDate = reader.ReadDateTime();
			this.EndTime = reader.ReadDateTime();
			this.EnforceDateRanges = reader.ReadBoolean();
			this.EnforceDays = reader.ReadBoolean();
			this.EnforceTimeRanges = reader.ReadBoolean();
			this.IsActive = reader.ReadBoolean();
			this.ItemPriceChanges = reader.ReadObject<ItemPriceChanges>();
			this.PriceChangeDestinations = reader.ReadObject<PriceChangeDestinations>();
			this.StartDate = reader.ReadDateTime();
			this.StartTime = reader.ReadDateTime();
		}

		protected override void Write(Syrator.Foundation.IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)this.Days);
			writer.WriteDateTime(this.EndDate);
			writer.WriteDateTime(this.EndTime);
			writer.WriteBoolean(this.EnforceDateRanges);
			writer.WriteBoolean(this.EnforceDays);
			writer.WriteBoolean(this.EnforceTimeRanges);
			writer.WriteBoolean(this.IsActive);
			writer.WriteObject(this.ItemPriceChanges);
			writer.WriteObject(this.PriceChangeDestinations);
			writer.WriteDateTime(this.StartDate);
			writer.WriteDateTime(this.StartTime);
		}

		protected override void Read(Syrator.Foundation.IXmlReader reader)
		{
			base.Read(reader);
			this.Days = reader.ReadEnum("Days", Days.None);
			this.EndDate = reader.ReadDate("EndDate", System.DateTime.MinValue);
			this.EndTime = reader.ReadTime("EndTime", System.DateTime.MinValue);
			this.EnforceDateRanges = reader.ReadBoolean("EnforceDateRanges", false);
			this.EnforceDays = reader.ReadBoolean("EnforceDays", false);
			this.EnforceTimeRanges = reader.ReadBoolean("EnforceTimeRanges", false);
			this.IsActive = reader.ReadBoolean("IsActive", true);
			// The current lists are passed to the reader as fallbacks. Items nest as
			// "ItemPriceChange" under "ItemPriceChanges" and as "PriceChangeDestination" under
			// "PriceChangeDestinations".
			this.ItemPriceChanges = reader.ReadObjectList<ItemPriceChanges, ItemPriceChange>("ItemPriceChanges", "ItemPriceChange", this.ItemPriceChanges, Syrator.Foundation.XmlReadListOptions.None);
			this.PriceChangeDestinations = reader.ReadObjectList<PriceChangeDestinations, PriceChangeDestination>("PriceChangeDestinations", "PriceChangeDestination", this.PriceChangeDestinations, Syrator.Foundation.XmlReadListOptions.None);
			this.StartDate = reader.ReadDate("StartDate", System.DateTime.MinValue);
			this.StartTime = reader.ReadTime("StartTime", System.DateTime.MinValue);
		}

		protected override void Write(Syrator.Foundation.IXmlWriter writer)
		{
			base.Write(writer);
			// Each write default matches the read fallback and the XmlSerializeDefault attribute
			// on the property; keep all three in step when changing one.
			writer.WriteEnum<Days>("Days", this.Days, Days.None);
			writer.WriteDate("EndDate", this.EndDate, System.DateTime.MinValue);
			writer.WriteTime("EndTime", this.EndTime, System.DateTime.MinValue);
			writer.WriteBoolean("EnforceDateRanges", this.EnforceDateRanges, false);
			writer.WriteBoolean("EnforceDays", this.EnforceDays, false);
			writer.WriteBoolean("EnforceTimeRanges", this.EnforceTimeRanges, false);
			writer.WriteBoolean("IsActive", this.IsActive, true);
			writer.WriteObjectList<ItemPriceChange>("ItemPriceChanges", "ItemPriceChange", this.ItemPriceChanges);
			writer.WriteObjectList<PriceChangeDestination>("PriceChangeDestinations", "PriceChangeDestination", this.PriceChangeDestinations);
			writer.WriteDate("StartDate", this.StartDate, System.DateTime.MinValue);
			writer.WriteTime("StartTime", this.StartTime, System.DateTime.MinValue);
		}
	}
}
