/*
 * Holds the settings of one charity option: a percentage, item ids, a per-order maximum, rounding,
 * an automatic-apply flag, and day, date and time windows with their Enforce switches. It moves
 * these settings to and from a binary stream and XML. The seven weekday properties are views over
 * the single Days flags value, so setting one changes only its own bit. Binary Read and Write
 * first let the base class handle its part, then handle each field in one fixed order. XML Read
 * and Write use named elements with per-field defaults.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class Charity : SettingsObjectBase
	{
		/// <summary>
		/// Gets or sets a value indicating whether [automatically apply].
		/// </summary>
		/// <value>
		///   <c>true</c> if [automatically apply]; otherwise, <c>false</c>.
		/// </value>
		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }

		/// <summary>
		/// Bit flags for the weekdays; the Sunday to Saturday properties below read and change
		/// single bits of this value.
		/// </summary>
		public Days Days { get; set; }

		[XmlSerializeDate]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime EndDate { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceDateRange { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceDays { get; set; }

		[XmlSerializeDefault("true")]
		public bool EnforceMaximumPerOrder { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceTimeRange { get; set; }

		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeTime]
		public DateTime EndTime { get; set; }

		[XmlSerializeDefault("true")]
		[XmlSerializeName("Active")]
		public bool IsActive { get; set; }

		/// <summary>
		/// Created empty by the constructor, so it is non-null unless a reader or caller replaces
		/// it.
		/// </summary>
		public IdList ItemIds { get; set; }

		[XmlSerializeDefault("1")]
		public int MaximumPerOrder { get; set; }

		[XmlSerializeDefault("0")]
		public int NonRevenueItemId { get; set; }

		public decimal Percent { get; set; }

		[XmlSerializeDefault("false")]
		public bool RoundUp { get; set; }

		[XmlSerializeDate]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime StartDate { get; set; }

		[XmlSerializeDefault("DateTime.MinValue")]
		[XmlSerializeTime]
		public DateTime StartTime { get; set; }

		/// <summary>
		/// Reads true only when the Sunday bit is set. The setter sets or clears just that bit and
		/// leaves the rest: with only Monday set, Sunday = true gives Monday and Sunday, and Sunday
		/// = false then leaves Monday alone again. The other six days work the same way.
		/// </summary>
		public bool Sunday
		{
			get { return (Days & Days.Sunday) == Days.Sunday; }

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

		public bool Monday
		{
			get { return (Days & Days.Monday) == Days.Monday; }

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
			get { return (Days & Days.Tuesday) == Days.Tuesday; }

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
			get { return (Days & Days.Wednesday) == Days.Wednesday; }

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
			get { return (Days & Days.Thursday) == Days.Thursday; }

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
			get { return (Days & Days.Friday) == Days.Friday; }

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
			get { return (Days & Days.Saturday) == Days.Saturday; }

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

		public Charity()
		{
			ItemIds = new IdList();
		}

		/// <summary>
		/// The field order here is the binary format and must match Write exactly, after the base
		/// fields; changing the order in only one of the two methods misreads every later field.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			AutomaticallyApply = reader.ReadBoolean();
			// Only one byte is stored, so Days flags must fit in the lowest eight bits to survive
			// a round trip.
			Days = (Days)reader.ReadByte();
			EndDate = reader.ReadDateTime();
			EnforceDateRange = reader.ReadBoolean();
			EnforceDays = reader.ReadBoolean();
			EnforceMaximumPerOrder = reader.ReadBoolean();
			EnforceTimeRange = reader.ReadBoolean();
			EndTime = reader.ReadDateTime();
			IsActive = reader.ReadBoolean();
			ItemIds = reader.ReadObject<IdList>();
			MaximumPerOrder = reader.ReadInt32();
			NonRevenueItemId = reader.ReadInt32();
			Percent = reader.ReadDecimal();
			RoundUp = reader.ReadBoolean();
			StartDate = reader.ReadDateTime();
			StartTime = reader.ReadDateTime();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(AutomaticallyApply);
			writer.WriteByte((byte)Days);
			writer.WriteDateTime(EndDate);
			writer.WriteBoolean(EnforceDateRange);
			writer.WriteBoolean(EnforceDays);
			writer.WriteBoolean(EnforceMaximumPerOrder);
			writer.WriteBoolean(EnforceTimeRange);
			writer.WriteDateTime(EndTime);
			writer.WriteBoolean(IsActive);
			writer.WriteObject(ItemIds);
			writer.WriteInt32(MaximumPerOrder);
			writer.WriteInt32(NonRevenueItemId);
			writer.WriteDecimal(Percent);
			writer.WriteBoolean(RoundUp);
			writer.WriteDateTime(StartDate);
			writer.WriteDateTime(StartTime);
		}

		/// <summary>
		/// A missing element falls back to the given default. Days, ItemIds and Percent fall back
		/// to their current values instead, so after the constructor a missing ItemIds stays an
		/// empty list.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
			Days = reader.ReadEnum("Days", Days);
			EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
			EnforceDateRange = reader.ReadBoolean("EnforceDateRange", false);
			EnforceDays = reader.ReadBoolean("EnforceDays", false);
			EnforceMaximumPerOrder = reader.ReadBoolean("EnforceMaximumPerOrder", true);
			EnforceTimeRange = reader.ReadBoolean("EnforceTimeRange", false);
			EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
			IsActive = reader.ReadBoolean("Active", true);
			ItemIds = reader.ReadInt32List("ItemIds", "ItemId", ItemIds);
			MaximumPerOrder = reader.ReadInt32("MaximumPerOrder", 1);
			NonRevenueItemId = reader.ReadInt32("NonRevenueItemId", 0);
			Percent = reader.ReadDecimal("Percent", Percent);
			RoundUp = reader.ReadBoolean("RoundUp", false);
			StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
			StartTime = reader.ReadTime("StartTime", DateTime.MinValue);

			// When an IsActive value is present, it overrides the Active value read above;
			// otherwise Active, with its default of true, stands.
			if (reader.ReadString("IsActive") != null)
				IsActive = reader.ReadBoolean("IsActive", true);
		}

		/// <summary>
		/// Element names and defaults here mirror Read and the XmlSerializeDefault attributes, so
		/// keep all three equal when changing any one of them.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
			writer.WriteEnum("Days", Days);
			writer.WriteDate("EndDate", EndDate, DateTime.MinValue);
			writer.WriteBoolean("EnforceDateRange", EnforceDateRange, false);
			writer.WriteBoolean("EnforceDays", EnforceDays, false);
			writer.WriteBoolean("EnforceMaximumPerOrder", EnforceMaximumPerOrder, true);
			writer.WriteBoolean("EnforceTimeRange", EnforceTimeRange, false);
			writer.WriteTime("EndTime", EndTime, DateTime.MinValue);
			// IsActive is written under the name Active, which matches the XmlSerializeName
			// attribute and the Read above.
			writer.WriteBoolean("Active", IsActive, true);
			writer.WriteInt32List("ItemIds", "ItemId", ItemIds);
			writer.WriteInt32("MaximumPerOrder", MaximumPerOrder, 1);
			writer.WriteInt32("NonRevenueItemId", NonRevenueItemId, 0);
			writer.WriteDecimal("Percent", Percent);
			writer.WriteBoolean("RoundUp", RoundUp, false);
			writer.WriteDate("StartDate", StartDate, DateTime.MinValue);
			writer.WriteTime("StartTime", StartTime, DateTime.MinValue);
		}
	}
}
